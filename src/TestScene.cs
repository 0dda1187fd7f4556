/*
 * Runs a test scene. Start hands the hero to the manager and camera, and Update waits until
 * GameData is loaded before running PlayGame once. PlayGame equips a base weapon and fills three
 * slot lists with IDs and names from the monster, friend and equipment tables. The click handlers
 * read the clicked slot's txt_unitId label to spawn a monster or friend or to equip an item. The
 * list buttons switch panels, and OnClickClear removes spawned monsters.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestScene : MonoBehaviour
{
    public GameManager              gm;
    public HeroUnit                 cHero;
    public Transform                t_monList;
    public Transform                t_friendList;
    public Transform                t_equipList;
    /// <summary>
    /// These overrides are applied to spawned monsters only when above zero; zero keeps the table
    /// values.
    /// </summary>
    public int                      monAttackPoint;
    public int                      monDefensePoint;
    /// <summary>
    /// Assigned to every spawned friend without a check, so a value of zero gives a speed of zero.
    /// </summary>
    public float                    friendMoveSpeed; 
    public int                      equipLevel; 

    PersistData                     pd = PersistData.GetInstance();
    GameData                        gd = GameData.GetInstance();

    /// <summary>
    /// Guards Update so that PlayGame runs only once, on the first frame where gd.isLoaded is true.
    /// </summary>
    bool                            isPlay = false;

    void Start()
    {
        gm.cHero = cHero;
        gm.SetCamUnit(cHero.transform);
        gm.isFollowCamera = true;
    }

    void Update()
    {
        if(isPlay == false && gd.isLoaded)
        {
            isPlay = true;
            PlayGame();
        }
    }

    void PlayGame()
    {
        // 히어로 유닛 생성하기
        EquipData equip = gd.MakeEquipData("W_BASE", 0, "11001", false);
        if(equip != null)
        {
            // Stores the item in the current slot set at the column for its type, then reloads the
            // hero's equipment and calls gm.um.SetSkill.
            pd.equipedSlot[pd.curEquipSlotIdx, (int)equip.Type] = equip;
            cHero.LoadEquip();
            gm.um.SetSkill();
        }

        MakeMonList();
        MakeFriendList();
        MakeEquipList();
    }

    void MakeMonList()
    {
        // cnt pairs table entries with child slots in enumeration order; entries beyond the number
        // of children are counted but not shown.
        int cnt = 0;
        foreach(KeyValuePair<string, MonDB> pair in gd.unitMonDBList)
        {
            MonDB monDB = pair.Value;

            if(cnt < t_monList.childCount)
            {
                UILabel lb = t_monList.GetChild(cnt).Find("txt_unitId").GetComponent<UILabel>();
                lb.text = monDB.UnitId;
                
                lb = t_monList.GetChild(cnt).Find("txt_name").GetComponent<UILabel>();
                lb.text = monDB.Name;
            }
            cnt ++;
        }
    }

    void MakeFriendList()
    {
        int cnt = 0;
        foreach(KeyValuePair<string, FriendDB> pair in gd.unitFriendDBList)
        {
            FriendDB friendDB = pair.Value;
            
            if(cnt < t_friendList.childCount)
            {
                UILabel lb = t_friendList.GetChild(cnt).Find("txt_unitId").GetComponent<UILabel>();
                lb.text = friendDB.UnitId;
                
                lb = t_friendList.GetChild(cnt).Find("txt_name").GetComponent<UILabel>();
                // Unlike monster names, friend names go through SetLabelLanguage instead of being
                // written to the label directly.
                gd.SetLabelLanguage(lb, friendDB.Name, false);
            }
            cnt ++;
        }
    }

    void MakeEquipList()
    {   
        // One counter runs across all four tables, so weapons fill the first slots, then sub, helm
        // and armor entries follow; for example, 3 weapons and 2 sub items put the first helm at
        // child index 5.
        int cnt = 0;
        foreach(KeyValuePair<string, EquipDB> pair in gd.equipWeaponDBList)
        {
            EquipDB eqDB = pair.Value;
            
            if(cnt < t_equipList.childCount)
            {
                UILabel lb = t_equipList.GetChild(cnt).Find("txt_unitId").GetComponent<UILabel>();
                lb.text = eqDB.EquipId;
                
                lb = t_equipList.GetChild(cnt).Find("txt_name").GetComponent<UILabel>();
                gd.SetLabelLanguage(lb, eqDB.Name, false);
            }
            cnt ++;
        }

        foreach(KeyValuePair<string, EquipDB> pair in gd.equipSubDBList)
        {
            EquipDB eqDB = pair.Value;
            
            if(cnt < t_equipList.childCount)
            {
                UILabel lb = t_equipList.GetChild(cnt).Find("txt_unitId").GetComponent<UILabel>();
                lb.text = eqDB.EquipId;
                
                lb = t_equipList.GetChild(cnt).Find("txt_name").GetComponent<UILabel>();
                gd.SetLabelLanguage(lb, eqDB.Name, false);
            }
            cnt ++;
        }

        foreach(KeyValuePair<string, EquipDB> pair in gd.equipHelmDBList)
        {
            EquipDB eqDB = pair.Value;
            
            if(cnt < t_equipList.childCount)
            {
                UILabel lb = t_equipList.GetChild(cnt).Find("txt_unitId").GetComponent<UILabel>();
                lb.text = eqDB.EquipId;
                
                lb = t_equipList.GetChild(cnt).Find("txt_name").GetComponent<UILabel>();
                gd.SetLabelLanguage(lb, eqDB.Name, false);
            }
            cnt ++;
        }
        
        foreach(KeyValuePair<string, EquipDB> pair in gd.equipArmorDBList)
        {
            EquipDB eqDB = pair.Value;
            
            if(cnt < t_equipList.childCount)
            {
                UILabel lb = t_equipList.GetChild(cnt).Find("txt_unitId").GetComponent<UILabel>();
                lb.text = eqDB.EquipId;
                
                lb = t_equipList.GetChild(cnt).Find("txt_name").GetComponent<UILabel>();
                gd.SetLabelLanguage(lb, eqDB.Name, false);
            }
            cnt ++;
        }
    }

    public void OnClickSlot(GameObject go)
    {
        // Each slot needs a child named txt_unitId, whose text is the ID written by MakeMonList.
        UILabel lb = go.transform.Find("txt_unitId").GetComponent<UILabel>();

        GameObject obj = gm.monCamp.CreateUnit(lb.text, GameType.E_UnitType.MONSTER);
        BaseUnit unit = obj.GetComponent<BaseUnit>();
        // The overrides below are applied after MakeUnitData, so they change the data it produced.
        gm.monCamp.MakeUnitData(unit);

        if(monAttackPoint > 0)
            unit.unitData.AttackPoint = monAttackPoint;

        if(monDefensePoint > 0)
            unit.unitData.DefensePoint = monDefensePoint;

        // One random value in [-0.2, 0.2] is used for both y and z; for example, 0.1 places the
        // monster at (2, 0.1, 0.1).
        float rot = Random.Range(-0.2f, 0.2f);
        obj.transform.localPosition = new Vector3(2f, rot, rot);
    }

    public void OnClickFriendSlot(GameObject go)
    {
        UILabel lb = go.transform.Find("txt_unitId").GetComponent<UILabel>();
        
        GameObject obj = gm.unitCamp.CreateUnit(lb.text, GameType.E_UnitType.FRIEND);
        FriendUnit unit = obj.GetComponent<FriendUnit>();
        // Friend data is built by GameData from the slot's ID, and the unit is then appended to
        // the list returned by GetFriendList.
        unit.unitData = gd.MakeFriendData(lb.text);

        List<FriendUnit> list = gm.unitCamp.GetFriendList();
        list.Add (unit);

        unit.unitData.MoveSpeed = friendMoveSpeed;
        float rot = Random.Range(-0.2f, 0.2f);
        // Places the friend at the hero's local x, with y set to the hero's world y plus a random
        // offset and z set to that same offset.
        obj.transform.localPosition = new Vector3(cHero.transform.localPosition.x, cHero.transform.position.y + rot, rot);
    }

    public void OnClickEquipSlot(GameObject go)
	{
        UILabel lb = go.transform.Find("txt_unitId").GetComponent<UILabel>();
        
        // Builds the clicked item with the same level and arguments PlayGame uses for the starting
        // weapon, replacing whatever was equipped for that type.
        EquipData equip = gd.MakeEquipData(lb.text, 0, "11001", false);
		if(equip != null)
		{
			pd.equipedSlot[pd.curEquipSlotIdx, (int)equip.Type] = equip;
			cHero.LoadEquip();
            gm.um.SetSkill();
		}
    }

    public void OnClickMonList()
    {
        // Each list button closes the other two panels and toggles its own, so after any click at
        // most one panel is open.
        t_friendList.parent.gameObject.SetActive(false);
        t_equipList.parent.gameObject.SetActive(false);

        if(t_monList.parent.gameObject.activeSelf)
        {
            t_monList.parent.gameObject.SetActive(false);
        }
        else
        {
            t_monList.parent.gameObject.SetActive(true);
        }
    }

    public void OnClickFriendList()
    {
        t_monList.parent.gameObject.SetActive(false);
        t_equipList.parent.gameObject.SetActive(false);

        if(t_friendList.parent.gameObject.activeSelf)
        {
            t_friendList.parent.gameObject.SetActive(false);
        }
        else
        {
            t_friendList.parent.gameObject.SetActive(true);
        }
    }

    public void OnClickEquipList()
    {
        t_monList.parent.gameObject.SetActive(false);
        t_friendList.parent.gameObject.SetActive(false);

        if(t_equipList.parent.gameObject.activeSelf)
        {
            t_equipList.parent.gameObject.SetActive(false);
        }
        else
        {
            t_equipList.parent.gameObject.SetActive(true);
        }
    }

    public void OnClickClear()
    {
        // Resets the manager's summon count and clears the monster layer, then unloads unused
        // assets and forces a garbage collection.
        gm.summonMonCount = 0;
        gm.ClearMonLayer();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}

/*
 * Drives the collection popup, which has two tabs: equipment sets and companions. On enable, and
 * when the equipment tab is chosen, Make fills the set slots from gd.equipSetDBList. It then shows
 * the first collected set, or else the first set, through SetData (labels and slot icons) and
 * SetCostume (the hero's materials). The friend tab runs MakeFriend instead, which fills companion
 * slots and spawns a preview unit through OpenFriendInfo. Collection progress is read from
 * pd.collectEquipDataList, a per-set array of collected flags indexed by equip type, plus a reward
 * field. The slot click handlers reuse one EquipData instance to open the equipment info popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopCollection : PopBase
{
    public UILabel txt_name;
    public UILabel txt_set;
    public UILabel txt_desc;
    public UILabel txt_skill_name;
    public UITexture spr_skill_icon;
    public UILabel txt_skill_desc;
    public UILabel txt_total_num;
    public GameObject equipScroll;
    public GameObject friendScroll;
    public GameObject equipInfo;
    public GameObject friendInfo;

    public UIScrollView scrollview;
    public Transform contents;
    public Transform setAttr;
    public UISprite[] equipIconList;
    public UISprite[] equipIcon_gradeList;

    public UIScrollView scrollviewAvatar;
    public Transform contentsAvatar;

    public UIScrollView scrollviewFriend;
    public Transform contentsFriend;

    public UISprite[] tapSprList;

    public PopEquipInfo cPopEquipInfo;


    public AudioClip snd_slot;
    public AudioClip snd_divine_buy;
    public AudioClip snd_buy;

    [Header("동료")] public Transform t_unit;
    public UILabel txt_friend_name;
    public UILabel txt_friend_grade;
    public Transform t_friend_attr;
    public UILabel txt_friend_desc;

    /// <summary>
    /// Tab currently shown; SelectedTap also uses it as an index into tapSprList, so enum order
    /// must match the tab sprite order.
    /// </summary>
    E_CollectionMenuType curTapType;
    /// <summary>
    /// Single buffer shared by all four slot click handlers; each click overwrites it before
    /// opening the info popup.
    /// </summary>
    EquipData equipData = new EquipData();
    GameData gd = GameData.GetInstance();
    PersistData pd = PersistData.GetInstance();

    /// <summary>
    /// Companion preview instantiated under t_unit; at most one exists, because SetFriendUnit
    /// destroys the previous one first.
    /// </summary>
    GameObject curUnit;
    FriendData friendData = new FriendData();
    FriendDB friendDB;


    /// <summary>
    /// Set currently shown on the info panel; SetSetOption and the slot click handlers read it, so
    /// it must be assigned by SetData before they run.
    /// </summary>
    public EquipSetDB equipSetDB { get; set; }

    /// <summary>
    /// Read by DeSelectItem to clear the cursor of the previously highlighted slot; assigned
    /// outside this class.
    /// </summary>
    public EquipSetItem cSelectedItem { get; set; }

    /// <summary>
    /// Each opening resets to the equipment tab: it removes any leftover companion preview, shows
    /// the equipment panels, hides the friend panels and rebuilds the list.
    /// </summary>
    void OnEnable()
    {
        ResetFriendUnit();
        SelectedTap(E_CollectionMenuType.EQUIP);
        equipScroll.SetActive(true);
        equipInfo.SetActive(true);
        friendScroll.SetActive(false);
        friendInfo.SetActive(false);
        Make();
        main.collectNoti.SetActive(false);
        main.SetHeroChar(GameType.E_PopupState.POP_COLLECTION);
        main.CheckDialogSystem("도감");
    }

    /// <summary>
    /// Hides the equipment info popup so it does not stay open when the collection is reopened,
    /// then returns the hero display to the main state.
    /// </summary>
    void OnDisable()
    {
        main.cPopEquip.InitEquip();
        friendScroll.SetActive(false);

        cPopEquipInfo.gameObject.SetActive(false);
        main.SetHeroChar(GameType.E_PopupState.MAIN);
    }

    /// <summary>
    /// Clears every slot first so slots beyond the number of sets stay empty. It then fills slots
    /// in dictionary order until the slots run out.
    /// </summary>
    public override void Make()
    {
        for (int i = 0; i < contents.childCount; i++)
        {
            if (i < contents.childCount)
            {
                EquipSetItem item = contents.GetChild(i).GetComponent<EquipSetItem>();
                item.SetData(null);
            }
        }

        bool isSelected = false;
        int itemIdx = 0;
        foreach (KeyValuePair<string, EquipSetDB> idbPair in gd.equipSetDBList)
        {
            if (itemIdx < contents.childCount)
            {
                EquipSetDB idb = idbPair.Value;
                EquipSetItem item = contents.GetChild(itemIdx).GetComponent<EquipSetItem>();
                item.SetData(idb);
                itemIdx++;

                // The first set is always shown, so the panel has content even if nothing is
                // collected; the block below overrides it with the first set that has at least one
                // collected piece.
                if (itemIdx == 1)
                {
                    SetData(idb);
                    SetCostume(idb);
                }
                if (IsCollected(idb) && !isSelected)
                {
                    SetData(idb);
                    item.SelectedCursor(true);
                    SetCostume(idb);
                    isSelected = true;
                }
            }
        }

        // The denominator assumes four pieces per set, so 10 sets give "n/40". The numerator
        // counts every flag in the persisted data.
        txt_total_num.text = GetTotalCollectedEquipNum() + "/" + gd.equipSetDBList.Count*4;
    }

    /// <summary>
    /// Fills the companion slots the same way Make does, in dictionary order, up to the slot count.
    /// The first companion's details are shown on the info panel.
    /// </summary>
    void MakeFriend()
    {
        for (int i = 0; i < contentsFriend.childCount; i++)
        {
            Transform t = contentsFriend.GetChild(i);
            CollectItem item = t.GetComponent<CollectItem>();
            item.SetData(null, false);
        }


        int itemIdx = 0;
        int cnt = 0;
        foreach (KeyValuePair<string, FriendDB> idbPair in gd.unitFriendDBList)
        {
            if (itemIdx < contentsFriend.childCount)
            {
                FriendDB idb = idbPair.Value;
                Transform t = contentsFriend.GetChild(itemIdx);
                CollectItem item = t.GetComponent<CollectItem>();

                bool bActive = true;
                if (bActive)
                {
                    if (itemIdx == 0)
                    {
                        OpenFriendInfo(idb.UnitId);
                    }
                    // The second SetData argument is false only for companions present in
                    // pd.collectFriendDataList, and only those are counted.
                    if (pd.collectFriendDataList.ContainsKey(idb.UnitId))
                    {
                        item.SetData(idb, false);
                        cnt++;
                    }
                    else
                    {
                        item.SetData(idb, true);
                       
                    }
                    
                    itemIdx++;
                }

            }
            else
            {
                break;
            }

        }
        // The total counts every companion in the data table, including any that had no free slot.
        txt_total_num.text = cnt + "/" + gd.unitFriendDBList.Count;
    }

    /// <summary>
    /// Fills the info panel for one set. It updates the name, description, the weapon's skill icon
    /// and text, the set option rows and the four piece icons in the order weapon, sub, helm,
    /// armor.
    /// </summary>
    public void SetData(EquipSetDB db)
    {
        equipSetDB = db;

        gd.SetLabelLanguage(txt_name, db.Name);
        gd.SetNameColorGrade(txt_name, equipSetDB.Grade);
        gd.SetLabelLanguage(txt_desc, db.Desc);

        EquipDB eDB = gd.GetEquipDB(db.WeaponId, GameType.E_EquipType.WEAPON);
        // The skill icon texture is found by the weapon's EquipId; a missing resource leaves the
        // texture null.
        spr_skill_icon.mainTexture = Resources.Load("Textures/IconSkill/skill_" + eDB.EquipId) as Texture;
        gd.SetLabelLanguage(txt_skill_name, eDB.SkillName);
        gd.SetLabelLanguage(txt_skill_desc, eDB.SkillDesc);
        gd.SetStringLanguage(txt_set, gd.GetTextSetOfGrade(equipSetDB));
       

        SetSetOption();

        eDB = gd.GetEquipDB(db.WeaponId, GameType.E_EquipType.WEAPON);
        equipIconList[0].spriteName = eDB.IconId;
        gd.SetIconGrade(equipIcon_gradeList[0], eDB.Grade);
        eDB = gd.GetEquipDB(db.SubId, GameType.E_EquipType.SUB);
        equipIconList[1].spriteName = eDB.IconId;
        gd.SetIconGrade(equipIcon_gradeList[1], eDB.Grade);
        eDB = gd.GetEquipDB(db.HelmId, GameType.E_EquipType.HELM);
        equipIconList[2].spriteName = eDB.IconId;
        gd.SetIconGrade(equipIcon_gradeList[2], eDB.Grade);
        eDB = gd.GetEquipDB(db.ArmorId, GameType.E_EquipType.ARMOR);
        equipIconList[3].spriteName = eDB.IconId;
        gd.SetIconGrade(equipIcon_gradeList[3], eDB.Grade);

        // Collected pieces are drawn white and uncollected ones gray; slot indices 0 to 3 must
        // match the equipIconList and equipIcon_gradeList order.
        if (IsCollectedEquip(db.EquipSetId, GameType.E_EquipType.WEAPON))
        {
            equipIconList[0].color = Color.white;
            equipIcon_gradeList[0].color = Color.white;
        }
        else
        {
            equipIconList[0].color = Color.gray;
            equipIcon_gradeList[0].color = Color.gray;
        }

        if (IsCollectedEquip(db.EquipSetId, GameType.E_EquipType.SUB))
        {
            equipIconList[1].color = Color.white;
            equipIcon_gradeList[1].color = Color.white;
        }
        else
        {
            equipIconList[1].color = Color.gray;
            equipIcon_gradeList[1].color = Color.gray;
        }

        if (IsCollectedEquip(db.EquipSetId, GameType.E_EquipType.HELM))
        {
            equipIconList[2].color = Color.white;
            equipIcon_gradeList[2].color = Color.white;
        }
        else
        {
            equipIconList[2].color = Color.gray;
            equipIcon_gradeList[2].color = Color.gray;
        }

        if (IsCollectedEquip(db.EquipSetId, GameType.E_EquipType.ARMOR))
        {
            equipIconList[3].color = Color.white;
            equipIcon_gradeList[3].color = Color.white;
        }
        else
        {
            equipIconList[3].color = Color.gray;
            equipIcon_gradeList[3].color = Color.gray;
        }
    }

    /// <summary>
    /// Clicking the tab that is already active does nothing, so the list is not rebuilt and the
    /// selection is not lost.
    /// </summary>
    public void OnClickEquipTap()
    {
        if (curTapType == E_CollectionMenuType.EQUIP)
            return;

        // Removes the companion preview left by the friend tab before the equipment tab is
        // rebuilt.
        ResetFriendUnit();
        equipScroll.SetActive(true);
        equipInfo.SetActive(true);
        friendInfo.SetActive(false);
        friendScroll.SetActive(false);

        SelectedTap(E_CollectionMenuType.EQUIP);
        Make();
    }

    public void OnClickFriendTap()
    {
        if (curTapType == E_CollectionMenuType.FRIEND)
            return;

        equipScroll.SetActive(false);
        equipInfo.SetActive(false);
        friendInfo.SetActive(true);
        friendScroll.SetActive(true);


        SelectedTap(E_CollectionMenuType.FRIEND);
        MakeFriend();
    }

    /// <summary>
    /// Greys every tab button, highlights the one at the index of the chosen type, and resets only
    /// the scroll view that belongs to that tab.
    /// </summary>
    void SelectedTap(E_CollectionMenuType eType)
    {
        curTapType = eType;
        // Clears the old slot cursor before the list is rebuilt, so no stale highlight survives a
        // tab change.
        DeSelectItem();

        for (int i = 0; i < tapSprList.Length; i++)
        {
            tapSprList[i].spriteName = "btn_grey";
        }
        tapSprList[(int)curTapType].spriteName = "btn_blue1";
        if (curTapType == E_CollectionMenuType.AVATER)
        {
            scrollviewAvatar.ResetPosition();
        }
        else if (curTapType == E_CollectionMenuType.FRIEND)
        {
            scrollviewFriend.ResetPosition();
        }
        else
        {
            scrollview.ResetPosition();
        }
    }

    /// <summary>
    /// True when any of the first four equip type values is collected for the set. A set with one
    /// of four pieces therefore counts as collected.
    /// </summary>
    public bool IsCollected(EquipSetDB db)
    {
        for (int i = 0; i < 4; i++)
        {
            if (IsCollectedEquip(db.EquipSetId, (GameType.E_EquipType)i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false for a null set id or a set with no persisted entry. Otherwise it reads the
    /// flag at the equip type's integer value.
    /// </summary>
    public bool IsCollectedEquip(string setId, GameType.E_EquipType type)
    {
        if (setId == null)
            return false;

        if (pd.collectEquipDataList.ContainsKey(setId))
        {
            return pd.collectEquipDataList[setId].collected[(int)type];
        }
        return false;
    }

    /// <summary>
    /// Returns the stored reward value, or 0 when the set has no collection entry.
    /// </summary>
    public int GetRewardState(string setId)
    {        
        if (pd.collectEquipDataList.ContainsKey(setId))
        {
            return pd.collectEquipDataList[setId].reward;
        }
        return 0;
    }

    /// <summary>
    /// Marks the set's reward as taken by storing -1 and saves. Only then does it grant the reward
    /// keyed by grade, for example "Collect_3" for grade 3. Sets without an entry get nothing.
    /// </summary>
    public void ObtainedRewardState(EquipSetDB setDB)
    {
        string setId = setDB.EquipSetId;
        if (pd.collectEquipDataList.ContainsKey(setId))
        {
            pd.collectEquipDataList[setId].reward = -1;
            pd.SaveEquipCollection();

            ObtainReward("Collect_"+setDB.Grade);
        }
    }



    /// <summary>
    /// Only a money reward is applied and announced. The top bar is refreshed in every case.
    /// </summary>
    void ObtainReward(string rid)
    {
        RwdDetail rd = RewardMgr.Instance.GetRewadDetail(rid, 1);

        if (rd.moneyType != string.Empty)
        {
            pd.AddMoney(rd.moneyType, rd.moneyCount);
            main.cPopUnlock.OpenReward(rd.moneyType, rd.moneyCount);
        }
        main.SetTopData();
    }

    /// <summary>
    /// Counts the true flags for one set, for example 2 when the flags are true, false, true,
    /// false; returns 0 for null or unknown ids.
    /// </summary>
    public int GetCollectedEquipNum(string setId)
    {
        if (setId == null)
            return 0;

        if (pd.collectEquipDataList.ContainsKey(setId))
        {
            CollectEquiptData data = pd.collectEquipDataList[setId];
            int collected = 0;
            for (int i = 0; i < data.collected.Length; i++)
            {
                if (data.collected[i])
                {
                    collected++;
                }
            }
            return collected;
        }
        return 0;
    }

    /// <summary>
    /// Sums collected flags over every persisted set entry, whether or not that set appears in the
    /// set table.
    /// </summary>
    int GetTotalCollectedEquipNum()
    {
        int total = 0;
        foreach (KeyValuePair<string, CollectEquiptData> dataPair in pd.collectEquipDataList)
        {
            CollectEquiptData data = dataPair.Value;
            for (int i = 0, n = data.collected.Length; i < n; i++)
            {
                if (data.collected[i])
                {
                    total++;
                }
            }
        }
        return total;
    }

    /// <summary>
    /// A value of "~" in a SetNOption field means that tier has no option, so its row (the parent
    /// of the label) is hidden. Otherwise the row is shown with the localized description.
    /// </summary>
    void SetSetOption()
    {
        EquipSetDB setDB = equipSetDB;
        UILabel lbl = null;
        lbl = setAttr.Find("Set2/txt_desc").GetComponent<UILabel>();
        if (setDB.Set2Option != "~")
        {
            lbl.transform.parent.gameObject.SetActive(true);
            gd.SetLabelLanguage(lbl, setDB.Set2Desc);
        }
        else
        {
            lbl.transform.parent.gameObject.SetActive(false);
        }

        lbl = setAttr.Find("Set3/txt_desc").GetComponent<UILabel>();
        if (setDB.Set3Option != "~")
        {
            lbl.transform.parent.gameObject.SetActive(true);
            gd.SetLabelLanguage(lbl, setDB.Set3Desc);
        }
        else
        {
            lbl.transform.parent.gameObject.SetActive(false);
        }

        lbl = setAttr.Find("Set4/txt_desc").GetComponent<UILabel>();
        if (setDB.Set4Option != "~")
        {            
            lbl.transform.parent.gameObject.SetActive(true);
            gd.SetLabelLanguage(lbl, setDB.Set4Desc);
        }
        else
        {            
            lbl.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Dresses the hero preview in the set. Each part's texture comes from a Resources folder named
    /// after the equip type and the DB's costume id. Body, wing and muffler textures and the wing
    /// shader are taken from the armor entry.
    /// </summary>
    public void SetCostume(EquipSetDB db)
    {
        EquipDB weaponDB = gd.GetEquipDB(db.WeaponId, GameType.E_EquipType.WEAPON);
        Texture tex = Resources.Load("Textures/Equip/Weapon/" + weaponDB.CostumeId) as Texture;
        main.cPopEquip.mat_weapon.mainTexture = tex;
        main.cHeroPlay.AttachCostumeEffect(GameType.E_EquipType.WEAPON, weaponDB.EffectId);

        EquipDB eDB = gd.GetEquipDB(db.SubId, GameType.E_EquipType.SUB);
        tex = Resources.Load("Textures/Equip/Sub/" + eDB.CostumeId) as Texture;
        //각싸나이의 무기 검이 없는 부분을 임의로 삽입해준다
        if (tex == null)
        {
            tex = main.cPopEquip.baseEquipTextures[1];
        }
        main.cPopEquip.mat_sub.mainTexture = tex;

        eDB = gd.GetEquipDB(db.HelmId, GameType.E_EquipType.HELM);
        tex = Resources.Load("Textures/Equip/Helm/" + eDB.CostumeId) as Texture;
        main.cPopEquip.mat_helm.mainTexture = tex;
        main.cHeroPlay.AttachCostumeEffect(GameType.E_EquipType.HELM, eDB.EffectId);

        eDB = gd.GetEquipDB(db.ArmorId, GameType.E_EquipType.ARMOR);
        tex = Resources.Load("Textures/Equip/Armor/" + eDB.CostumeId) as Texture;
        main.cPopEquip.mat_armor.mainTexture = tex;
        // A missing body, wing or muffler resource assigns a null texture; only the sub slot has a
        // fallback.
        main.cPopEquip.mat_body.mainTexture = Resources.Load("Textures/Equip/Body/" + eDB.BodyId) as Texture;
        main.cPopEquip.mat_wing.mainTexture = Resources.Load("Textures/Equip/Wing/" + eDB.WingId) as Texture;
        // A WingShader of 1 selects alpha blending; any other value selects the additive shader.
        if (eDB.WingShader == 1)
        {
            main.cPopEquip.mat_wing.shader = Shader.Find("Mobile/Particles/Alpha Blended");
        }
        else
        {
            main.cPopEquip.mat_wing.shader = Shader.Find("tk2d/AdditiveVertexColor");
        }
        
        main.cPopEquip.mat_muffler.mainTexture = Resources.Load("Textures/Equip/Muffler/" + eDB.MufflerId) as Texture;
        main.cHeroPlay.AttachCostumeEffect(GameType.E_EquipType.ARMOR, eDB.EffectId);
        // Plays the weapon's idle clip, so the pose matches the displayed weapon.
        main.cHeroPlay.bone_animation.Play(weaponDB.IdleClipName);
    }

    public void DeSelectItem()
    {
        if (cSelectedItem != null)
        {
            cSelectedItem.SelectedCursor(false);
        }
    }

    public void OpenCollectInfo(EquipData data)
    {
        cPopEquipInfo.SetData(data);
        cPopEquipInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the shared buffer for display: level is forced to 0 and the stats use the DB maximum
    /// values.
    /// </summary>
    void SetEquipData(EquipData data, EquipDB db)
    {
        data.EquipId = db.EquipId;
        data.Grade = db.Grade;
        data.PairType = db.PairType;
        data.AttackSpeed = db.AttackSpeed;
        data.EquipSetId = db.EquipSetId;
        data.Type = (GameType.E_EquipType)db.Type;
        data.Level = 0;
        data.AttackPoint = db.AttackPointMax;
        data.DefensePoint = db.DefensePointMax;
        data.HealthPoint = db.HealthPointMax;
    }


    /// <summary>
    /// The info popup opens only for a piece that has an id and is collected; uncollected gray
    /// slots ignore clicks. The same rule applies to the other three slot handlers.
    /// </summary>
    public void OnClickWeaponSlot()
    {
        if (equipSetDB.WeaponId != null && IsCollectedEquip(equipSetDB.EquipSetId, GameType.E_EquipType.WEAPON))
        {
            EquipData edata = equipData;
            EquipDB db = gd.GetEquipDB(equipSetDB.WeaponId, GameType.E_EquipType.WEAPON);
            SetEquipData(edata, db);
            OpenCollectInfo(edata);
        }

    }

    public void OnClickSubSlot()
    {
        if (equipSetDB.SubId != null && IsCollectedEquip(equipSetDB.EquipSetId, GameType.E_EquipType.SUB))
        {
            EquipData edata = equipData;
            EquipDB db = gd.GetEquipDB(equipSetDB.SubId, GameType.E_EquipType.SUB);
            SetEquipData(edata, db);
            OpenCollectInfo(edata);
        }
    }

    public void OnClickHelmSlot()
    {
        if (equipSetDB.HelmId != null && IsCollectedEquip(equipSetDB.EquipSetId, GameType.E_EquipType.HELM))
        {
            EquipData edata = equipData;
            EquipDB db = gd.GetEquipDB(equipSetDB.HelmId, GameType.E_EquipType.HELM);
            SetEquipData(edata, db);
            OpenCollectInfo(edata);
        }
    }

    public void OnClickArmorSlot()
    {
        if (equipSetDB.ArmorId != null && IsCollectedEquip(equipSetDB.EquipSetId, GameType.E_EquipType.ARMOR))
        {
            EquipData edata = equipData;
            EquipDB db = gd.GetEquipDB(equipSetDB.ArmorId, GameType.E_EquipType.ARMOR);
            SetEquipData(edata, db);
            OpenCollectInfo(edata);
        }
    }

    /// <summary>
    /// Loads the companion prefab by unit id and parents it at the origin of t_unit with unit
    /// scale, replacing any current preview.
    /// </summary>
    void SetFriendUnit(string unitId)
    {
        ResetFriendUnit();
        GameObject unit = Instantiate(Resources.Load("Prefabs/UI/Main/Friends/" + unitId)) as GameObject;
        if (unit != null)
        {
            unit.transform.parent = t_unit;
            unit.transform.localPosition = Vector3.zero;
            unit.transform.localScale = Vector3.one;
            curUnit = unit;
        }
    }

    void ResetFriendUnit()
    {
        if (curUnit != null)
            Destroy(curUnit);

        curUnit = null;
    }

    /// <summary>
    /// A null unit id leaves the panel unchanged. Otherwise it shows the name, grade, description,
    /// preview unit and base stats copied into the reused friendData.
    /// </summary>
    public void OpenFriendInfo(string unitId)
    {
        if(unitId!=null){
        friendDB = gd.GetUnitFriendDB(unitId);
           gd.SetLabelLanguage(txt_friend_name, friendDB.Name);
            gd.SetNameColorGrade(txt_friend_name, friendDB.Grade);
            SetFriendUnit(unitId);
            gd.SetLabelLanguage(txt_friend_desc, friendDB.Desc);
            main.cPopFriend.SetGrade(txt_friend_grade, friendDB.Grade);
                      
            friendData.UnitId = friendDB.UnitId;
            friendData.AttackPoint = friendDB.AttackPoint;
            friendData.DefensePoint = friendDB.DefensePoint;
            friendData.HealthPoint = friendDB.HealthPoint;
            friendData.CriticalRate = friendDB.CriticalRate;
            main.cPopFriend.SetStatData(t_friend_attr, friendData);
        }
    }

}

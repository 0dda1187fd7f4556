/*
 * Drives tutorial popups in the main scene and in gameplay. CheckEvent prepares a tutorial by id,
 * registering its TutorEvent panel and seeding any data the tutorial shows. RunEvent then shows
 * the panel whose name matches the id and, outside the main scene, pauses the game. In gameplay,
 * some ids instead spawn a monster, elite or box, lock it and attach a distance-based TutorEvent;
 * RunEvent's branch for the same id later unlocks it. ClickEvent closes the current panel, records
 * it as cleared and either chains the next main-scene tutorial or unpauses the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorSystem : MonoBehaviour
{
    public MainScene main;
    public GameManager gm;

    public GameObject bg; 
    public GameObject[] objectList;

    /// <summary>
    /// Keyed by GameObject name, so each tutorial id must equal the name of its panel object.
    /// </summary>
    public Dictionary<string, GameObject> objectDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Id of the panel currently shown; ClickEvent does nothing while it is null.
    /// </summary>
    private string curId;

    PersistData pd = PersistData.GetInstance();
    GameData gd = GameData.GetInstance();

    private NpcUnit npc_goblin;
    private EliteUnit counter_eliteUnit;
    private DropArtifactBox cBox;
    /// <summary>
    /// Kept from tutor_pub_sel so that tutor_pub_buy_ok can reset its sort order from 10 back to 6.
    /// </summary>
    private PubItem pub_item;

    /// <summary>
    /// Panels registered by CheckEvent, which ClearPanel resets together after each click.
    /// </summary>
    List<TutorEvent> tutorEventList = new List<TutorEvent>();
     
    void OnEnable()
    {
        gd.isTutor = true;
    }

    void OnDisable()
    {
        gd.isTutor = false;
    }

    /// <summary>
    /// UI 튜토리얼 이벤트 대상 오브젝트를 검색하기 위해 사용
    /// </summary>
    public void RegistUIObjects()
    {
        for (int i = 0; i < objectList.Length; i++)
        {
            GameObject obj = objectList[i];

            // When names repeat, the first object in objectList wins.
            if (!objectDic.ContainsKey(obj.name))
                objectDic.Add(obj.name, obj);
        } 
    }

    public void RunEvent(string tid, bool clearCheck = true)
    {
        // Passing clearCheck as false replays a tutorial already in speechClearList.
        if (clearCheck && pd.speechClearList.ContainsKey(tid))
            return;
        
        curId = tid;
        if (objectDic.ContainsKey(curId))
        {
            if (gd.curScene == GameType.E_SceneType.MAIN)
            { 
            }
            else
            {
                // In gameplay, the game stays paused until ClickEvent. The three ids below release
                // the object that CheckEvent locked when it spawned it.
                gm.isPause = true;

                if (tid == "tutor_goblin")
                {
                    npc_goblin.isLock = false;
                }
                else if (tid == "tutor_counter")
                {
                    counter_eliteUnit.Tutor_SetMark(true);
                }
                else if (tid == "tutor_box")
                {
                    cBox.isLock = false;
                }
            }

            gd.isTutor = true;
            this.gameObject.SetActive(true);
            objectDic[curId].SetActive(true);
        }  
    } 

    public void CheckEvent(string tid, bool clearChek = true)
    {
        if (clearChek && pd.speechClearList.ContainsKey(tid))
            return;

        if (gd.curScene == GameType.E_SceneType.MAIN)
        {
            // The indexer requires tid to be a registered panel name, so RegistUIObjects must have
            // run first.
            TutorEvent evt = objectDic[tid].GetComponent<TutorEvent>();
            if (evt != null)
            {
                evt.SetEventPanel(this, 9);
                tutorEventList.Add(evt);

                if (tid == "tutor_equip_btn")
                {
                    /// 장비 튜토리얼에서 보여지는 아이템 목록을 모두 얻기 위해 목록 카운트가 0 이상인지를 체크
                    /// 카운트가 0이상일때 다시 아이템 리스트가 재추가 되는 경우 
                    /// 목록 갱신이 부족하여 중복 추가된 것처럼 보이는 경우도 있어서 이를 방지 하기 위해 사용 
                    if (pd.equipItemList.Count == 0)
                    {
                        main.cPopEquip.ObtainEquipItem("W_2_0", 0, false);
                        main.cPopEquip.ObtainEquipItem("WS_2_0", 0, false);
                        pd.SaveEquipItem();
                    }
                }
                else if (tid == "tutor_pub_sel")
                {
                    pub_item = evt.objList[0].GetComponent<PubItem>();
                    if (pub_item != null)
                    {
                        pub_item.SetUnitOrder(10);
                    }

                    // 펍 튜토리얼에서 보여질 장착 친구 아이템 세팅
                    int uslot_idx = 3;
                    FriendData fdata = pd.friendPartySlot[pd.curFriendSlotIdx, uslot_idx];
                    if (fdata == null)
                    {
                        fdata = gd.MakeFriendData("F_1_Archer");
                        pd.AddFriendItem(fdata);

                        fdata.EquipedIdx = pd.curFriendSlotIdx;
                        fdata.SlotIdx = uslot_idx;
                        
                        pd.friendPartySlot[pd.curFriendSlotIdx, uslot_idx] = fdata;
                        pd.SaveFriendItem();
                    }
                }
                else if (tid == "tutor_pub_buy_ok")
                {
                    if (pub_item != null)
                    {
                        pub_item.SetUnitOrder(6);
                    }
                }
                else if(tid == "tutor_friend_info")
                {
                    PopFriendInfo finfo = evt.objList[0].GetComponent<PopFriendInfo>();
                    finfo.SetUnitOrder(10);
                }
            }
            RunEvent(tid, clearChek);
        }
        else
        {
            // 게임씬에서 튜토리얼 타입에 따라 분기 되는 경우
            // 몬스터, 보물상자, 엔피씨를 강조 하기 위해 해당 객체를 생성 시킴  
            bg.SetActive(false);

            if (tid == "tutor_goblin")
            {
                npc_goblin = gm.monCamp.Tutor_GenGoldGoblin(5f);
                npc_goblin.isLock = true;

                TutorEvent evt = npc_goblin.gameObject.AddComponent<TutorEvent>();
                evt.SetEventDist(this, "tutor_goblin", 2f);
            }
            else if (tid == "tutor_counter")
            {
                counter_eliteUnit = (EliteUnit)gm.monCamp.Tutor_GetEliteMon();
                counter_eliteUnit.camp = null;

                TutorEvent evt = counter_eliteUnit.gameObject.AddComponent<TutorEvent>();
                evt.SetEventDist(this, "tutor_counter", 1f);
            }
            else if (tid == "tutor_box")
            {
                cBox = gm.um.Tutor_GenArtifactBox();
                cBox.isLock = true;

                TutorEvent evt = cBox.gameObject.AddComponent<TutorEvent>();
                evt.SetEventDist(this, "tutor_box", 3f);
            }
            else
            {
                // Other gameplay tutorials show bg again and follow the same panel path as the
                // main scene.
                bg.SetActive(true);

                TutorEvent evt = objectDic[tid].GetComponent<TutorEvent>();
                if (evt != null)
                {
                    evt.SetEventPanel(this, 9);
                    tutorEventList.Add(evt);
                }
                RunEvent(tid, clearChek);
            }
        } 
    }

    public void ClickEvent()
    {
        if (curId != null)
        {
            this.gameObject.SetActive(false);
            // The panel is hidden and saved as cleared before any chained tutorial starts.
            objectDic[curId].SetActive(false);

            pd.SetSpeechClear(curId);
            ClearPanel();

            if (gd.curScene == GameType.E_SceneType.MAIN)
            {
                // Main-scene chain: tutor_btn_desc_1 leads to tutor_btn_desc_2, which leads to
                // tutor_shop_btn through CheckEvent so that its panel is registered first.
                if (curId == "tutor_btn_desc_1")
                {
                    RunEvent("tutor_btn_desc_2");
                }
                else if(curId == "tutor_btn_desc_2")
                {
                    CheckEvent("tutor_shop_btn");
                }
            }
            else
            {
                // Gameplay tutorials unpause here, undoing the pause set in RunEvent.
                gm.isPause = false;
            }
        } 
    }

    /// <summary>
    /// 튜토리얼 이벤트에 오브젝트가 가진 튜토리얼 이벤트의 경우 
    /// 강조 효과를 원활하게 보여주기 위해 오브젝트를 항상 맨 앞에 위차시키는데 
    /// 이로 인해 다른 UI가 가려져서 터치가 불가능 해지는 경우가 발생함
    /// 이를 해소하기 위해 터치 이벤트가 끝나면 모두 초기화 시켜줌
    /// </summary>
    void ClearPanel()
    {
        for (int i = 0; i < tutorEventList.Count; i++)
        {
            tutorEventList[i].ClearPanel();
        }
    }

    public void Finish_Counter()
    {
        // The null check covers the case where the counter tutorial never spawned its elite.
        if (counter_eliteUnit != null)
            counter_eliteUnit.Tutor_SetMark(false);
    } 
}

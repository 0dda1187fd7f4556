/*
 * Links the game's local save data to the game server: it answers the connection's callbacks,
 * uploads each part of the player's progress, and downloads a whole account back in a fixed chain.
 * Uploads read from the PersistData singleton and send one request per record. In continuous mode,
 * an empty category, or the last acknowledged equipment or companion record, sends a DELETE
 * command that names another category. A full load starts when OnGetUserInfo arrives with
 * _isLoadingAllInfo set. It then requests options, speech, equipment, companions, box items,
 * equipment collections and companion collections in turn: per-record callbacks fill private
 * server buffers, and an "all received" code in OnServerError or an empty-list reply moves it to
 * the next step. SaveAllInfo then copies every buffer into PersistData, writes it out and
 * disconnects, while flags such as IsCheckingForLoadCount, IsReconnectByLoadFailure and
 * IsCheckEnterCount choose the path that user-info and dungeon replies take.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClientManager : ConnectServer
{
    /// <summary>
    /// Both singletons are fetched once, when the component is created: pd holds the player's saved
    /// state and gd the shared tables, texts and main-scene lookup.
    /// </summary>
    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();

    /// <summary>
    /// Never set true in this class; it is cleared when a full load ends, when a load meets a
    /// missing account, and when the reconnect after a failed load finishes.
    /// </summary>
    public bool _isConnecting;
    private static ClientManager instance;

    public bool _isIOSServer;
    /// <summary>
    /// CallbackMonth acts on HAVENOT and EMPTY replies only while eMonthStae is CHECK; in any other
    /// state those replies just write their log line.
    /// </summary>
    public enum E_MonthState {
        CHECK,
        GET,
    }

    public E_MonthState eMonthStae;

    public bool _isSavingAllInfo;
    /// <summary>
    /// Run by OnDungeonEvent on the dungeon reply that arrives while IsCheckingForLoadCount is set,
    /// so it has to be assigned before that flag is raised.
    /// </summary>
    public Action CallbackForLoadCount;
    /// <summary>
    /// Marks that the next user-info reply starts a full account load; OnGetUserInfo clears it on
    /// that reply, and a missing-account error clears it as well.
    /// </summary>
    public bool _isLoadingAllInfo;
    /// <summary>
    /// Run by OnDungeonEvent on the dungeon reply that arrives while IsCheckEnterCount is set, so
    /// it has to be assigned before that flag is raised.
    /// </summary>
    public Action CallbackForSaveCount;

    /// <summary>
    /// On first access with nothing stored, creates a new GameObject named ClientManager and adds
    /// this component to it; later accesses return that same component.
    /// </summary>
    public static ClientManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("ClientManager");
                instance = obj.AddComponent<ClientManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Only records the server flag; no connection work is started here.
    /// </summary>
    public void Init(bool isIOSServer)
    {
        this._isIOSServer = isIOSServer;
    }

    /// <summary>
    /// Dispatches on the numeric result code from the server. Codes 15, 4, 3, 8, 9 and 16 are the
    /// "all received" markers of the full-load chain: with continuous mode on, each clears the next
    /// buffer and requests the next category, and 16 ends the chain with SaveAllInfo. Codes 11 to
    /// 13 go to the main scene as nickname results and 14 and 26 as mail results. Most other codes
    /// are only logged.
    /// </summary>
    public override void OnServerError(int code)
    {
        if (code == 0)
        {
            PLogger.LogO("서버 접속 연결.");
        }
        else if (code == 25)
        {
            PLogger.LogO("서버 접속 해제.");
            // Code 25 reports that the server dropped the connection, so the local side is closed
            // to match.
            Disconnect();
        }
        else if (code == 2)
        {
            PLogger.LogO("버전이 다릅니다.");
        }
        else if (code == 1)
        {
            PLogger.LogO("계정이 없습니다. 여기서 기존 데이터를 모두 서버로 보내줍니다.");

            // A missing account only ends a load in progress. If a full load or a load-count check
            // was pending, both flags and _isConnecting are reset, and the main scene, when
            // loaded, shows the missing-account text and hides its connecting indicator. Otherwise
            // only the log line is written.
            if (_isLoadingAllInfo || IsCheckingForLoadCount)
            {
                _isLoadingAllInfo = false;
                IsCheckingForLoadCount = false;

                _isConnecting = false;

                MainScene comp = gd.GetMainSceneComponent();

                if (comp != null)
                {
                    comp.cLineMsg.SetMsg(gd.GetTxt("TXT_NOT_EXIST_ACCOUNT"), 1, 0);
                    comp.obj_connecting.SetActive(false);
                }
            }
        }
        else if (code == 3)
        {
            PLogger.LogO("동료 정보를 모두 받았습니다.");
            
            if (PLogger.Instance._isContinuous)
            {
                // Companions are done, so the box buffer is cleared before all box items are
                // requested; without the clear, records from an earlier load would be saved again.
                serverBoxList.Clear();

                SendGetBox(pd.googleKeyFromUser, -1);
            }
        }
        else if (code == 4)
        {
            PLogger.LogO("장비 정보를 모두 받았습니다.");

            if (PLogger.Instance._isContinuous)
            {
                // Equipment is done; clear the companion buffer and request every companion (-1,
                // as in the other whole-list requests).
                serverFriendList.Clear();

                SendGetFriend(pd.googleKeyFromUser, -1);
            }
        }
        else if (code == 6)
        {
            PLogger.LogO("결제 정보 오류입니다.");
        }
        else if (code == 7)
        {
            PLogger.LogO("다른 기기에서 접속된 계정입니다.");
        }
        else if (code == 8)
        {
            PLogger.LogO("창고 인벤토리 정보를 모두 받았습니다.");

            if (PLogger.Instance._isContinuous)
            {
                // Warehouse items are done; the equipment-collection buffer is cleared and every
                // collection is requested with the key "all".
                serverCollectEquipList.Clear();

                SendGetCollectEquip(pd.googleKeyFromUser, "all");
            }
        }
        else if (code == 9)
        {
            PLogger.LogO("장비 컬렉션 정보를 모두 받았습니다.");
            if (PLogger.Instance._isContinuous)
            {
                // Equipment collections are done; the companion-collection buffer is cleared and
                // the companion collections are requested.
                servercollectFriendList.Clear();

                SendGetParty(pd.googleKeyFromUser);
            }
        }
        else if (code == 22)
        {
            PLogger.LogO("유물 정보를 모두 받았습니다.");
        }
        else if (code == 10)
        {
            PLogger.LogO("블럭된 계정입니다.");
        }
        else if (code == 11)
        {
            PLogger.LogO("이미 다른 유저가 사용 중인 이름입니다.");

            // The raw code is cast to ErrorCode, so 11, 12 and 13 reach ReceivedNick as the
            // ErrorCode members with those values.
            gd.GetMainSceneComponent().ReceivedNick((ErrorCode)code);
        }
        else if (code == 12)
        {
            PLogger.LogO("사용 가능한 이름입니다.");

            gd.GetMainSceneComponent().ReceivedNick((ErrorCode)code);
        }
        else if (code == 13)
        {
            PLogger.LogO("영웅 이름을 저장했습니다.");

            gd.GetMainSceneComponent().ReceivedNick(((ErrorCode)code));
        }
        else if (code == 14)
        {
            PLogger.LogO("메일함을 모두 가져왔습니다.");

            // Sent once the server has delivered every mail item, after OnGetMailItem has filled
            // mailBoxList.
            gd.GetMainSceneComponent().ReceivedMailList();
        }
        else if (code == 15)
        {
            PLogger.LogO("대사 컬렉션을 모두 받았습니다.");

            if (PLogger.Instance._isContinuous)
            {
                // Speech keys are the first list in the chain; once they are in, the equipment
                // buffer is cleared and every equipment record is requested.
                serverEquipList.Clear();

                SendGetEquip(pd.googleKeyFromUser, -1);
            }
        }
        else if (code == 16)
        {
            PLogger.LogO("동료 컬렉션을 모두 받았습니다.");

            if (PLogger.Instance._isContinuous)
            {
                // Companion collections are the last list, so the whole buffered account is now
                // applied and saved.
                SaveAllInfo();
            }
        }
        else if (code == 17)
        {
            PLogger.LogO("bufTime을 업데이트 했습니다.");
        }
        else if (code == 18)
        {
            PLogger.LogO("heroSkillList를 업데이트 했습니다.");
        }
        else if (code == 19)
        {
            PLogger.LogO("potionTime를 업데이트 했습니다.");
        }
        else if (code == 20)
        {
            PLogger.LogO("relicList를 업데이트 했습니다.");
        }
        else if (code == 21)
        {
            PLogger.LogO("경험치 이벤트 정보를 모두 받았습니다.");
        }
        else if (code == 23)
        {
            PLogger.LogO("아바타옵션 정보를 모두 받았습니다.");
        }
        else if (code == 24)
        {
            PLogger.LogO("다른 디바이스가 이미 접속된 상태입니다. 잠시후에 다시 시도해주세요.");
        }
        else if (code == 26)
        {
            PLogger.Log("존재하지 않는 우편입니다.");

            gd.GetMainSceneComponent().ReceivedNoExistMail();
        }
        else
        {
            // Any code not handled above is only logged with its number.
            PLogger.LogO(string.Format("code: {0}", code));
        }
    }

    /// <summary>
    /// Reached when the server has no stored options for the account. The load is abandoned: the
    /// main scene shows the missing-account text, IsReconnectByLoadFailure is raised, the
    /// connection is dropped and user info is requested again. The next OnGetUserInfo then takes
    /// its reconnect branch (unless IsCheckingForLoadCount is also set) and only hides the
    /// connecting indicator.
    /// </summary>
    public override void OnRequestOption()
    {
        if (PLogger.Instance._isLogNetwork)
        {
            PLogger.LogO("저장된 옵션 정보가 없습니다.");
        }

        MainScene comp = gd.GetMainSceneComponent();

        if (comp != null)
        {
            comp.cLineMsg.SetMsg(gd.GetTxt("TXT_NOT_EXIST_ACCOUNT"), 1, 0);
        }

        IsReconnectByLoadFailure = true;

        Disconnect();
        // Cleared before the new request; OnGetUserInfo sets it true again when the reply arrives.
        isLogin = false;

        SendGetUserInfo(pd.googleId);
    }

    /// <summary>
    /// Compares the server version with GameData's clientVersion. A client older than the server,
    /// e.g. client 3 against server 4, shows the update panel and stops there; an equal or newer
    /// client continues through CallBackCheckingVersion. With no LogoScene object or component,
    /// nothing happens.
    /// </summary>
    public override void OnGetVersion(int version)
    {
        GameObject logoSceneObj = GameObject.Find("LogoScene");

        if (logoSceneObj != null)
        {
            LogoScene logoSceneComponent = logoSceneObj.GetComponent<LogoScene>();

            if (logoSceneComponent != null)
            {
                if (GameData.GetInstance().clientVersion < version)
                {
                    logoSceneComponent.obj_update.SetActive(true);
                }
                else
                {
                    PLogger.Log(string.Format("현재 서버 버전은 {0} 입니다", version));

                    logoSceneComponent.CallBackCheckingVersion();
                }
            }
        }
    }

    /// <summary>
    /// Registers a fresh account record. googleId is stored in PersistData first, then a user
    /// record is sent with the device identifier, an empty hero name and fixed country, platform
    /// and version values. No progress is included; UpdateMyInfo sends that.
    /// </summary>
    public void GenerateMyInfo(string googleId)
    {
        pd.googleId = googleId;

        Protocol.S_UserData myInfo = new Protocol.S_UserData();
        PLogger.LogO(string.Format("deviceInfo: {0}, googldId: {1}", SystemInfo.deviceUniqueIdentifier, pd.googleId));

        myInfo.uid = SystemInfo.deviceUniqueIdentifier;
        myInfo.google = pd.googleId;
        myInfo.heroName = string.Empty;        
        myInfo.country = "KR";
        myInfo.platform = "android";
        myInfo.version = "1.0.0";

        SendMyInfo(myInfo);
    }

    /// <summary>
    /// Called once per mail item. Each one is copied into a MailBox and appended, so mailBoxList
    /// grows by one per call and is not cleared here.
    /// </summary>
    public override void OnGetMailItem(Protocol.S_MailBox result)
    {
        MailBox mj = new MailBox();

        mj.number = result.number;
        mj.date = result.date;
        mj.title = result.title;
        mj.content = result.content;
        mj.itemType = result.itemType;
        mj.amount = result.amount;

        pd.mailBoxList.Add(mj);

        PLogger.LogO(string.Format("count: {0}", pd.mailBoxList.Count));
    }

    /// <summary>
    /// Grants and removes only the first mail whose number matches, then rebuilds the mail popup.
    /// The loop stops right after RemoveAt, so the shifted indices are never visited. If no mail
    /// matches, nothing is granted, but the indicator is still hidden and the popup still rebuilt.
    /// </summary>
    public override void OnOpenMailItem(string number)
    {
        MainScene comp = gd.GetMainSceneComponent();

        comp.obj_connecting.SetActive(false);

        for (int i = 0; i < pd.mailBoxList.Count; ++i)
        {
            if (pd.mailBoxList[i].number.Equals(number))
            {
                PLogger.LogO(string.Format("메일함에서 {0} 아이템 {1}개를 받았습니다.", pd.mailBoxList[i].itemType, pd.mailBoxList[i].amount));

                comp.ReceivedItem(pd.mailBoxList[i].itemType, pd.mailBoxList[i].amount);
                pd.mailBoxList.RemoveAt(i);

                break;
            }
        }

        comp.cPopMail.Make();
    }

    /// <summary>
    /// Handles the monthly-pass replies. monthId "month1" updates the first pass's fields
    /// (remainDaysOfMonth, isReceivedToday); any other id updates the second pass's fields and, for
    /// CHECKSTONE, HAVENOT and EMPTY, opens the month popup. remainDays goes through int.Parse, so
    /// a non-numeric string throws.
    /// </summary>
    public void CallbackMonth(string command, string monthId, string remainDays)
    {
        PLogger.Log(string.Format("CallbackMonth c:{0}, m:{1}, r:{2}", command, monthId, remainDays));

        if (command.Equals("REMAINSTONE"))
        {
            PLogger.Log("GETSTONE 남은 일수: " + remainDays);
        }
        else if (command.Equals("CHECKSTONE")) // 게임을 시작했을때 정액제 남은 일수 가져옴
        {
            // Example: CHECKSTONE for "month1" with "12" sets remainDaysOfMonth to 12 and marks
            // today's reward as not yet received.
            if (monthId == "month1")
            {
                pd.remainDaysOfMonth = int.Parse(remainDays);
                pd.isReceivedToday = false;
            }
            else
            {
                pd.remainDaysOfMonth1 = int.Parse(remainDays);
                pd.isReceivedToday1 = false;

                MainScene comp = gd.GetMainSceneComponent();
                comp.cPopMan.OpenPopup(GameType.E_PopupState.POP_MONTH);
            }
        }
        else if (command.Equals("GETSTONE"))
        {
            // Marks today's reward as received, refreshes PopMonth and grants the pass contents.
            // These come from newShopDBList entry 10 for month1 and entry 11 otherwise, with each
            // pair Itemid[i] and Count[i] added as money. The loop runs over Count's length, so
            // Itemid needs at least as many entries.
            MainScene comp = gd.GetMainSceneComponent();

            if (monthId == "month1")
            {
                pd.remainDaysOfMonth = int.Parse(remainDays);
                pd.isReceivedToday = true;

                comp.cPopMonth.GetComponent<PopMonth>().Make();

                NewShopDB newShopDB = gd.newShopDBList[10];

                for (int i = 0; i < newShopDB.Count.Length; ++i)
                {
                    pd.AddMoney(newShopDB.Itemid[i], newShopDB.Count[i]);
                }
            }
            else
            {
                pd.remainDaysOfMonth1 = int.Parse(remainDays);
                pd.isReceivedToday1 = true;

                comp.cPopMonth.GetComponent<PopMonth>().Make();

                NewShopDB newShopDB1 = gd.newShopDBList[11];

                for (int i = 0; i < newShopDB1.Count.Length; ++i)
                {
                    pd.AddMoney(newShopDB1.Itemid[i], newShopDB1.Count[i]);
                }
            }

            // Shown for both passes after the grant, with the top bar refreshed so the new amounts
            // appear.
            comp.cLineMsg.SetMsg(gd.GetTxt("TXT_RECEIVED_MONTH"), 1, 0);
            comp.SetTopData();
        }
        else if (command.Equals("HAVENOT"))
        {
            PLogger.Log("정액제 상품을 구입한 기록이 없음");

            // Outside the CHECK state a HAVENOT reply changes nothing. Inside it the pass is reset
            // to zero days, with today not received.
            if (eMonthStae == E_MonthState.CHECK)
            {
                if (monthId == "month1")
                {
                    pd.remainDaysOfMonth = 0;
                    pd.isReceivedToday = false;
                }
                else
                {
                    pd.remainDaysOfMonth1 = 0;
                    pd.isReceivedToday1 = false;

                    MainScene comp = gd.GetMainSceneComponent();
                    comp.cPopMan.OpenPopup(GameType.E_PopupState.POP_MONTH);
                }
            }
        }
        else if (command.Equals("EMPTY"))
        {
            PLogger.Log("EMPTY 남은 일수: " + remainDays);
            // In the CHECK state an EMPTY reply stores the remaining days and marks today as
            // already received; in other states it is only logged.
            if (eMonthStae == E_MonthState.CHECK)
            {
                if (monthId == "month1")
                {
                    pd.remainDaysOfMonth = int.Parse(remainDays);
                    pd.isReceivedToday = true;
                }
                else
                {
                    pd.remainDaysOfMonth1 = int.Parse(remainDays);
                    pd.isReceivedToday1 = true;

                    MainScene comp = gd.GetMainSceneComponent();
                    comp.cPopMan.OpenPopup(GameType.E_PopupState.POP_MONTH);
                }
            }
        }
    }

    /// <summary>
    /// Sends the full progress snapshot from PersistData. Booleans go as bytes 1 or 0 and playTime
    /// is widened to long. SetUserData reverses this mapping field by field, so a field added here
    /// needs its counterpart there.
    /// </summary>
    public void UpdateMyInfo()
    {
        Protocol.S_UserData myInfo = new Protocol.S_UserData();

        myInfo.uid = SystemInfo.deviceUniqueIdentifier;
        myInfo.google = pd.googleId;
        myInfo.heroName = pd.heroName;
        myInfo.country = "CHI";
        myInfo.platform = "android";
        myInfo.version = "1.0.0";        
        myInfo.intro = pd.intro;
        myInfo.gold = pd.gold;
        myInfo.stone = pd.stone;
        myInfo.key = pd.key;
        myInfo.posion = pd.potion;
        myInfo.soul = pd.soul;
        myInfo.curStageNo = pd.curStageNo;
        myInfo.curMagicType = pd.curMagicType;
        myInfo.killNum = pd.killNum;
        myInfo.playTime = (long)pd.playTime;
        myInfo.ticket = pd.ticket;
        myInfo.ether = pd.ether;
        myInfo.awStone = pd.awStone;
        myInfo.autoPosion = pd.autoPotion ? (byte)1 : (byte)0;
        myInfo.timeAmpliLevel = pd.timeAmpliLevel;
        myInfo.goblinHunter = pd.goblinHunter ? (byte)1 : (byte)0;
        myInfo.rebirthNum = pd.rebirthNum;
        myInfo.magicKey = pd.magicKey;
        myInfo.level = pd.heroData.Level;
        myInfo.exp = pd.heroData.Exp;

        SendMyInfo(myInfo);
    }

    /// <summary>
    /// Packs the option data for SendRequestOption. buffTime is converted by GetBuffTimeServer, and
    /// LoadBuffTimeServer reverses it in SetOption. relicList is taken from pub_f, and
    /// openPartySlot, heroSkillList and potionTime are sent empty.
    /// </summary>
    public void UpdateOption()
    {
        if (PLogger.Instance._isLogNetwork)
        {
            PLogger.Log("옵션 정보들을 저장합니다.");
        }

        Protocol.S_Option info = new Protocol.S_Option();

        info.google = pd.googleId;

        info.openEquipInvenNum = pd.openEquipInvenNum;
        info.curFriendSlotIdx = pd.curFriendSlotIdx;
        info.openFriendInvenNum = pd.openFriendInvenNum;
        info.openBoxInvenNum = pd.openBoxInvenNum;
        info.curEquipSlotIdx = pd.curEquipSlotIdx;
        info.buffTime = pd.GetBuffTimeServer();
        info.maxStage = pd.maxStage;
        info.relicList = pd.pub_f;
        info.openPartySlot = string.Empty;
        info.heroSkillList = string.Empty;
        info.potionTime = string.Empty;

        SendRequestOption(info);
    }

    /// <summary>
    /// Uploads each speech key whose value is true; keys marked false are not sent. With an empty
    /// list and continuous mode on, it sends the DELETE:equipitem command instead, just as each
    /// later upload method sends its own DELETE command when its list is empty.
    /// </summary>
    public void UpdateSpeechCollection()
    {
        if (pd.speechClearList.Count == 0)
        {
            if (PLogger.Instance._isContinuous)
            {
                SendCommand(pd.googleId, "DELETE:equipitem");
            }
        }
        else
        {
            foreach (KeyValuePair<string, bool> pair in pd.speechClearList)
            {
                if (pair.Value)
                {
                    SendAddSpeech(pd.googleId, pair.Key);
                }
            }
        }
    }

    public void DeleteEquipAll()
    {
        SendCommand(pd.googleId, "DELEQUIP");
    }

    /// <summary>
    /// Sends one request per equipment item, using the list position as a 0-based short index and
    /// copying the five option slots one by one. OptionTrans is converted by GetEquipOptionTrans,
    /// and the remaining fields go blank or zero. Both option arrays need at least five entries. An
    /// empty list in continuous mode sends DELETE:friends instead.
    /// </summary>
    public void UpdateEquip()
    {
        if (pd.equipItemList.Count == 0)
        {
            if (PLogger.Instance._isContinuous)
            {
                SendCommand(pd.googleId, "DELETE:friends");
            }
        }
        else
        {
            for (int i = 0; i < pd.equipItemList.Count; ++i)
            {
                EquipData item = pd.equipItemList[i];

                Protocol.S_EquipData info = new Protocol.S_EquipData();

                info.google = pd.googleId;
                info.index = (short)i;
                info.EquipId = item.EquipId;
                info.Level = item.Level;
                info.EquipedIdx = item.EquipedIdx;
                info.InitValue = item.InitValue;                
                info.IsLock = item.IsLock;
                info.OptionIdx[0] = item.OptionIdx[0];
                info.OptionIdx[1] = item.OptionIdx[1];
                info.OptionIdx[2] = item.OptionIdx[2];
                info.OptionIdx[3] = item.OptionIdx[3];
                info.OptionIdx[4] = item.OptionIdx[4];
                info.OptionValue[0] = item.OptionValue[0];
                info.OptionValue[1] = item.OptionValue[1];
                info.OptionValue[2] = item.OptionValue[2];
                info.OptionValue[3] = item.OptionValue[3];
                info.OptionValue[4] = item.OptionValue[4];
                info.OptionTrans = pd.GetEquipOptionTrans(item.OptionTrans);
                info.Name = string.Empty;
                info.EquipSetId = string.Empty;
                info.fallPoint = 0;
                info.jewel = string.Empty;
                info.enhancePoint = 0;
                
                SendReqEquip(info);
            }
        }
    }

    /// <summary>
    /// Counts acknowledged equipment saves in the inherited updatingCount. When the count equals
    /// the equipment count, e.g. the 7th reply for 7 items, DELETE:friends is sent, the same
    /// command UpdateEquip sends for an empty list. The test uses ==, so the counter has to start
    /// this upload at zero.
    /// </summary>
    public override void OnAddEquip(int index)
    {
        if (PLogger.Instance._isContinuous)
        {
            updatingCount++;

            if (updatingCount == pd.equipItemList.Count)
            {
                SendCommand(pd.googleId, "DELETE:friends");
            }
        }
    }

    public override void OnUpdateEquip(int index)
    {
        PLogger.Log(string.Format("{0}번 장비 업데이트", index));
    }

    /// <summary>
    /// Sends one request per companion with a 0-based short index; a null Name is replaced by the
    /// UnitId. An empty list in continuous mode sends DELETE:boxdata instead.
    /// </summary>
    public void UpdateFriend()
    {
        if (pd.friendItemList.Count == 0)
        {
            if (PLogger.Instance._isContinuous)
            {
                SendCommand(pd.googleId, "DELETE:boxdata");
            }
        }
        else
        {
            for (int i = 0; i < pd.friendItemList.Count; ++i)
            {
                FriendData item = pd.friendItemList[i];

                Protocol.S_FriendData info = new Protocol.S_FriendData();

                info.google = pd.googleId;
                info.Index = (short)i;
                info.UnitId = item.UnitId;
                info.Name = item.Name == null ? item.UnitId : item.Name;
                info.Level = item.Level;
                info.EquipedIdx = item.EquipedIdx;
                info.SlotIdx = item.SlotIdx;
                info.IsLock = item.IsLock;
                info.Rank = item.Rank;
                                
                SendReqFriend(info);
            }
        }
    }

    /// <summary>
    /// Same counting as OnAddEquip, against the companion count: the reply that makes updatingCount
    /// equal friendItemList.Count sends DELETE:boxdata.
    /// </summary>
    public override void OnAddFriend(int index)
    {
        if (PLogger.Instance._isLogNetwork)
        {
            PLogger.Log(string.Format("{0}번 동료 신규 저장", index));
        }

        if (PLogger.Instance._isContinuous)
        {
            updatingCount++;

            if (updatingCount == pd.friendItemList.Count)
            {
                SendCommand(pd.googleId, "DELETE:boxdata");
            }
        }
    }

    public override void OnUpdateFriend(int index)
    {
        PLogger.Log(string.Format("{0}번 동료 업데이트", index));
    }

    /// <summary>
    /// Unlike equipment and companions, box indices are 1-based, so the first box goes as index 1.
    /// isEquipReforged is sent as byte 1 or 0, and each record is logged before sending. An empty
    /// list in continuous mode sends DELETE:collectequip instead.
    /// </summary>
    public void UpdateBox()
    {
        if (pd.obtainedBoxList.Count == 0)
        {
            if (PLogger.Instance._isContinuous)
            {
                SendCommand(pd.googleId, "DELETE:collectequip");
            }
        }
        else
        {
            for (int i = 0; i < pd.obtainedBoxList.Count; ++i)
            {
                BoxData item = pd.obtainedBoxList[i];

                Protocol.S_BoxData info = new Protocol.S_BoxData();

                info.google = pd.googleId;
                info.index = i + 1;
                info.rewardID = item.Detail.rewardID;
                info.EquipIndex = item.Detail.EquipIndex;
                info.EquipOptionIndex = item.Detail.EquipOptionIndex;
                info.isEquiReforged = item.Detail.isEquipReforged ? (byte)1 : (byte)0;
                info.FriendIndex = item.Detail.FriendIndex;
                info.moneyType = item.Detail.moneyType;
                info.moneyCount = item.Detail.moneyCount;

                PLogger.Log(string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}", info.rewardID, info.EquipIndex, info.EquipOptionIndex, info.isEquiReforged, info.FriendIndex, info.moneyType, info.moneyCount));

                SendReqBox(info);
            }
        }
    }

    /// <summary>
    /// Each collection goes under its dictionary key, with its first four collected flags packed
    /// into a string of '1' and '0' characters, e.g. true, false, true, true becomes "1011".
    /// SetCollectEquip decodes the same format. An empty dictionary in continuous mode sends
    /// DELETE:party instead.
    /// </summary>
    public void UpdateCollectionEquip()
    {
        if (pd.collectEquipDataList.Count == 0)
        {
            if (PLogger.Instance._isContinuous)
            {
                SendCommand(pd.googleId, "DELETE:party");
            }
        }
        else
        {
            foreach (KeyValuePair<string, CollectEquiptData> pair in pd.collectEquipDataList)
            {
                CollectEquiptData item = pair.Value;

                Protocol.S_ColEquipData info = new Protocol.S_ColEquipData();

                info.google = pd.googleId;
                info.indexKey = pair.Key;


                string key = string.Empty;

                for (int i = 0; i < 4; ++i)
                {
                    key += item.collected[i] ? "1" : "0";
                }

                info.collected = key;
                info.reward = item.reward;

                SendReqCollectEquip(info);
            }
        }
    }

    /// <summary>
    /// Only the keys are uploaded; the int values stay local, and a later load restores every key
    /// with the value 1 (see OnGetParty).
    /// </summary>
    public void UpdateCollectionFriend()
    {
        // No companion collections means nothing to send, so the save completes here.
        if (pd.collectFriendDataList.Count == 0)
        {
            MainScene comp = GameData.GetInstance().GetMainSceneComponent();

            if (comp != null)
            {
                comp.cPopSave.CallBackCompletedSave();
            }
        }
        else
        {
            foreach (KeyValuePair<string, int> pair in pd.collectFriendDataList)
            {
                SendAddParty(pd.googleId, pair.Key);
            }
        }
    }

    #region 아래는 서버에서 가져오는 구조

    /// <summary>
    /// Receive buffers for a full load. Each one holds server data until SaveAllInfo copies it into
    /// PersistData, so the local save is untouched until the whole chain has finished.
    /// </summary>
    private Protocol.S_UserData serverUserData;
    private Protocol.S_Option serverOption;

    private Dictionary<string, bool> serverSpeechCelarList = new Dictionary<string, bool>();

    private List<Protocol.S_EquipData> serverEquipList = new List<Protocol.S_EquipData>();

    private List<Protocol.S_FriendData> serverFriendList = new List<Protocol.S_FriendData>();
    private List<Protocol.S_BoxData> serverBoxList = new List<Protocol.S_BoxData>();

    /// <summary>
    /// When set, OnGetUserInfo follows the login with a dungeon "load" query, and OnDungeonEvent
    /// clears the flag and runs CallbackForLoadCount. A missing-account error also clears it.
    /// </summary>
    public bool IsCheckingForLoadCount { get; set; }
    /// <summary>
    /// Raised by OnRequestOption so that the reply to its user-info re-request only hides the
    /// connecting indicator instead of opening the title scene.
    /// </summary>
    public bool IsReconnectByLoadFailure { get; set; }

    /// <summary>
    /// The first reply of a full load is buffered and leads to the options request, and
    /// _isLoadingAllInfo is cleared at once so later replies fall through to the login branches.
    /// Any other reply marks the session logged in and then, in priority order, starts a load-count
    /// dungeon query, finishes a reconnect after a failed load, or saves the Google id and opens
    /// TitleScene.
    /// </summary>
    public override void OnGetUserInfo(Protocol.S_UserData result)
    {
        if (PLogger.Instance._isLogNetwork)
        {
            PLogger.Log(string.Format("OnGetUserInfo: {0}, heroName: {1}, googleId: {2}", _isLoadingAllInfo, result.heroName, pd.googleId));
        }

        if (_isLoadingAllInfo)
        {
            _isLoadingAllInfo = false;

            serverUserData = result;

            if (PLogger.Instance._isContinuous)
            {                
                SendGetOption(pd.googleKeyFromUser);
            }
        }
        else
        {
            isLogin = true;

            if (IsCheckingForLoadCount)
            {
                SendGetDungeon(pd.googleKeyFromUser, "load");
            }
            else if (IsReconnectByLoadFailure)
            {
                IsReconnectByLoadFailure = false;
                _isConnecting = false;

                MainScene comp = gd.GetMainSceneComponent();

                if (comp != null)
                {
                    comp.obj_connecting.SetActive(false);
                }
            }
            else
            {
                pd.SaveGoogleId();

                SceneManager.LoadScene("TitleScene");
            }
        }
    }

    /// <summary>
    /// The account fetched with googleKeyFromUser becomes the current googleId. gold, playTime and
    /// exp are cast down to int, and each byte flag becomes true only for the value 1.
    /// </summary>
    private void SetUserData(Protocol.S_UserData result)
    {
        pd.googleId = pd.googleKeyFromUser;

        pd.heroName = result.heroName;
        pd.intro = result.intro;
        pd.gold = (int)result.gold;
        pd.stone = result.stone;
        pd.key = result.key;
        pd.potion = result.posion;
        pd.soul = result.soul;
        pd.curStageNo = result.curStageNo;
        pd.curMagicType = result.curMagicType;
        pd.killNum = result.killNum;
        pd.playTime = (int)result.playTime;
        pd.ticket = result.ticket;
        pd.ether = result.ether;
        pd.awStone = result.awStone;
        pd.autoPotion = result.autoPosion == 1 ? true : false;
        pd.timeAmpliLevel = result.timeAmpliLevel;
        pd.goblinHunter = result.goblinHunter == 1 ? true : false;
        pd.rebirthNum = result.rebirthNum;
        pd.magicKey = result.magicKey;
        
        pd.heroData.Level = result.level;
        pd.heroData.Exp = (int)result.exp;        
    }

    /// <summary>
    /// The options are buffered, and the speech buffer is cleared before the speech keys are
    /// requested, so keys from an earlier load are not carried over.
    /// </summary>
    public override void OnGetOption(Protocol.S_Option result)
    {
        PLogger.Log("옵션 정보를 받았습니다.");

        serverOption = result;

        if (PLogger.Instance._isContinuous)
        {
            serverSpeechCelarList.Clear();

            SendGetSpeech(pd.googleKeyFromUser);
        }
    }

    /// <summary>
    /// Mirror of UpdateOption; the three fields UpdateOption sends empty are not read back.
    /// </summary>
    private void SetOption(Protocol.S_Option result)
    {
        pd.openEquipInvenNum = result.openEquipInvenNum;
        pd.curFriendSlotIdx = result.curFriendSlotIdx;
        pd.openFriendInvenNum = result.openFriendInvenNum;
        pd.openBoxInvenNum = result.openBoxInvenNum;
        pd.curEquipSlotIdx = result.curEquipSlotIdx;
        pd.LoadBuffTimeServer(result.buffTime);
        pd.maxStage = result.maxStage;
        pd.pub_f = result.relicList;
    }

    /// <summary>
    /// Each key arrives in its own call and is recorded as cleared; a repeated key overwrites the
    /// same entry.
    /// </summary>
    public override void OnGetSpeech(string key)
    {
        Debug.Log(string.Format("대사 컬렉션 받아옴 : {0}", key));

        serverSpeechCelarList[key] = true;
    }

    private void SetSpeech()
    {
        pd.speechClearList.Clear();
        // A copy of the receive buffer, so the next load's clearing of the buffer leaves the saved
        // list as it is.
        pd.speechClearList = new Dictionary<string, bool>(serverSpeechCelarList);
    }

    /// <summary>
    /// Records are appended in arrival order, and that order becomes the local list order in
    /// SetEquip.
    /// </summary>
    public override void OnGetEquip(Protocol.S_EquipData result)
    {
        PLogger.LogO(string.Format("{0}번 인덱스의 장비 정보를 받았습니다.", result.index));
        PLogger.Log("OnGetEquip equipIndex " + result.EquipId);

        serverEquipList.Add(result);
    }

    /// <summary>
    /// A negative index means the account holds no equipment. The chain then moves straight on to
    /// companions, as code 4 would; non-negative indices are ignored.
    /// </summary>
    public override void OnRequestEquip(int index)
    {
        if (index < 0)
        {
            PLogger.Log("장비를 1개도 보유하고 있지 않습니다.");

            if (PLogger.Instance._isContinuous)
            {
                serverFriendList.Clear();

                SendGetFriend(pd.googleKeyFromUser, -1);
            }
        }
    }

    /// <summary>
    /// Rebuilds the local equipment list in the order the records arrived; the server's index field
    /// is not used, and LoadEquipOptionTrans restores the option transfer data from its server
    /// form.
    /// </summary>
    private void SetEquip()
    {
        pd.equipItemList.Clear();

        foreach (Protocol.S_EquipData result in serverEquipList)
        {
            var newEquip = new EquipData();

            newEquip.EquipId = result.EquipId;
            newEquip.Level = result.Level;
            newEquip.EquipedIdx = result.EquipedIdx;
            newEquip.InitValue = result.InitValue;
            newEquip.IsLock = result.IsLock;
            newEquip.OptionIdx[0] = result.OptionIdx[0];
            newEquip.OptionIdx[1] = result.OptionIdx[1];
            newEquip.OptionIdx[2] = result.OptionIdx[2];
            newEquip.OptionIdx[3] = result.OptionIdx[3];
            newEquip.OptionIdx[4] = result.OptionIdx[4];
            newEquip.OptionValue[0] = result.OptionValue[0];
            newEquip.OptionValue[1] = result.OptionValue[1];
            newEquip.OptionValue[2] = result.OptionValue[2];
            newEquip.OptionValue[3] = result.OptionValue[3];
            newEquip.OptionValue[4] = result.OptionValue[4];
            pd.LoadEquipOptionTrans(newEquip, result.OptionTrans);                        

            pd.equipItemList.Add(newEquip);
        }
    }

    public override void OnGetFriend(Protocol.S_FriendData result)
    {
        Debug.Log(string.Format("{0}번 인덱스의 친구 정보를 받았습니다.", result.Index));

        // Appended in arrival order, which SetFriend keeps as the local order.
        serverFriendList.Add(result);
    }

    /// <summary>
    /// A negative index means no companions. The chain moves on to box items, as code 3 would;
    /// other indices are ignored.
    /// </summary>
    public override void OnRequestFriend(int index)
    {
        if (index < 0)
        {
            PLogger.Log("동료를 1명도 보유하고 있지 않습니다.");

            if (PLogger.Instance._isContinuous)
            {
                serverBoxList.Clear();

                SendGetBox(pd.googleKeyFromUser, -1);
            }
        }
    }

    /// <summary>
    /// Rebuilds the companion list in arrival order; PubId is always set empty.
    /// </summary>
    private void SetFriend()
    {
        pd.friendItemList.Clear();

        foreach (Protocol.S_FriendData result in serverFriendList)
        {
            var newFriend = new FriendData();

            newFriend.UnitId = result.UnitId;
            newFriend.Name = result.Name;
            newFriend.Level = result.Level;
            newFriend.EquipedIdx = result.EquipedIdx;
            newFriend.SlotIdx = result.SlotIdx;
            newFriend.IsLock = result.IsLock;
            newFriend.Rank = result.Rank;
            newFriend.PubId = string.Empty;

            pd.friendItemList.Add(newFriend);
        }
    }
    
    public override void OnGetBox(Protocol.S_BoxData result)
    {
        Debug.Log(string.Format("{0}번 인덱스의 창고 인벤아이템 정보를 받았습니다.", result.index));

        serverBoxList.Add(result);
    }

    /// <summary>
    /// A negative index means no warehouse items. The chain moves on to the equipment collections,
    /// as code 8 would.
    /// </summary>
    public override void OnRequestBox(int index)
    {
        if (index < 0)
        {
            PLogger.Log("창고 인벤아이템을 1개도 보유하고 있지 않습니다.");

            if (PLogger.Instance._isContinuous)
            {
                serverCollectEquipList.Clear();

                SendGetCollectEquip(pd.googleKeyFromUser, "all");
            }
        }
    }

    /// <summary>
    /// Rebuilds the box list in arrival order; every loaded box starts unopened, and the byte flag
    /// becomes true only for 1.
    /// </summary>
    private void SetBox()
    {
        pd.obtainedBoxList.Clear();
        
        foreach (Protocol.S_BoxData result in serverBoxList)
        {
            var newObtainBoxItem = new BoxData();
            newObtainBoxItem.isOpened = false;
            newObtainBoxItem.Detail = new RwdDetail();
            newObtainBoxItem.Detail.rewardID = result.rewardID;
            newObtainBoxItem.Detail.EquipIndex = result.EquipIndex;
            newObtainBoxItem.Detail.EquipOptionIndex = result.EquipOptionIndex;
            newObtainBoxItem.Detail.isEquipReforged = result.isEquiReforged == 1;
            newObtainBoxItem.Detail.FriendIndex = result.FriendIndex;
            newObtainBoxItem.Detail.moneyType = result.moneyType;
            newObtainBoxItem.Detail.moneyCount = result.moneyCount;

            pd.obtainedBoxList.Add(newObtainBoxItem);
        }
    }

    private List<Protocol.S_ColEquipData> serverCollectEquipList = new List<Protocol.S_ColEquipData>();

    public override void OnGetCollectEquip(Protocol.S_ColEquipData result)
    {
        Debug.Log(string.Format("{0}키의 장비컬렉션 정보를 받았습니다.", result.indexKey));

        serverCollectEquipList.Add(result);
    }

    /// <summary>
    /// The key "all" is the answer to the "all" request when there are no collections, and the
    /// chain moves on to companion collections as code 9 would. Any other key is ignored.
    /// </summary>
    public override void OnRequestCollectEquip(string key)
    {
        if (key.Equals("all"))
        {
            PLogger.Log("장비컬렉션을 1개도 보유하고 있지 않습니다.");

            if (PLogger.Instance._isContinuous)
            {
                servercollectFriendList.Clear();

                SendGetParty(pd.googleKeyFromUser);
            }
        }
    }

    /// <summary>
    /// Keeps the first record for each indexKey and skips later duplicates. The collected string is
    /// decoded only when it is exactly four characters long, e.g. "1011" gives true, false, true,
    /// true; any other length leaves the new entry's default flags. Any character other than '1'
    /// counts as false.
    /// </summary>
    private void SetCollectEquip()
    {
        pd.collectEquipDataList.Clear();

        foreach (Protocol.S_ColEquipData result in serverCollectEquipList)
        {
            if (!pd.collectEquipDataList.ContainsKey(result.indexKey))
            {                
                var newCol = new CollectEquiptData();

                char[] temp = result.collected.ToCharArray();

                if (temp.Length == 4)
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        newCol.collected[i] = temp[i] == '1' ? true : false;
                    }
                }

                newCol.reward = result.reward;

                pd.collectEquipDataList[result.indexKey] = newCol;
            }
        }
    }

    public Dictionary<string, int> servercollectFriendList = new Dictionary<string, int>();

    public override void OnGetParty(string key)
    {
        Debug.Log(string.Format("동료 컬렉션 받아옴 : {0}", key));

        // The server sends only keys, so every entry is stored with the value 1.
        servercollectFriendList[key] = 1;
    }

    private void SetCollectFriend()
    {
        pd.collectFriendDataList.Clear();
        // A copy of the receive buffer, as in SetSpeech.
        pd.collectFriendDataList = new Dictionary<string, int>(servercollectFriendList);
    }

    /// <summary>
    /// Final step of a full load. Every Set call runs before any Save call, so PersistData is fully
    /// replaced in memory before anything is written. PlayerPrefs.Save is skipped when PersistData
    /// reports low battery. SendDungeon comes before Disconnect so it goes out on the open
    /// connection, and the save popup is then told the load is complete.
    /// </summary>
    private void SaveAllInfo()
    {
        SetUserData(serverUserData);
        SetOption(serverOption);
        SetSpeech();
        SetEquip();
        SetFriend();
        SetBox();
        SetCollectEquip();
        SetCollectFriend();

        pd.SaveUserData();
        pd.SaveOption();
        pd.SaveSpeechClear();
        pd.SaveEquipItem();
        pd.SaveFriendItem();
        pd.SaveBoxItem();
        pd.SaveEquipCollection();
        pd.SaveCollectionFriend();

        if (!PersistData.IsLackBattery())
        {
            PlayerPrefs.Save();
        }

        SendDungeon(pd.googleId, "load");

        Disconnect();

        gd.GetMainSceneComponent().cPopSave.CallBackCompletedLoad();
        
        _isConnecting = false;

        MainScene comp = gd.GetMainSceneComponent();

        if (comp != null)
        {
            comp.obj_connecting.SetActive(false);
        }
    }

    /// <summary>
    /// When set, the next dungeon reply runs CallbackForSaveCount; it is checked before
    /// IsCheckingForLoadCount.
    /// </summary>
    public bool IsCheckEnterCount { get; set; }

    /// <summary>
    /// The enter count is always stored under the dungeon name first, and then at most one callback
    /// runs. Each flag is cleared before its callback, so a callback can raise it again for a new
    /// query.
    /// </summary>
    public override void OnDungeonEvent(Protocol.S_Dungeon result)
    {
        pd.dungeonDic[result.dungeonName] = result.enterCount;
        
        if (IsCheckEnterCount)
        {
            IsCheckEnterCount = false;
            CallbackForSaveCount();
        }
        else if (IsCheckingForLoadCount)
        {
            IsCheckingForLoadCount = false;
            CallbackForLoadCount();
        }
    }

    //서버 체크중일때
    public override void OnServerNotWorking(int type)
    {
        // On the logo scene the maintenance notice is shown. Elsewhere the main scene, if loaded,
        // hides its connecting indicator and shows the network-error text.
        GameObject logoSceneObj = GameObject.Find("LogoScene");

        if (logoSceneObj != null)
        {
            LogoScene logoSceneComponent = logoSceneObj.GetComponent<LogoScene>();
            logoSceneComponent.obj_notice.SetActive(true);
        }
        else
        {
            MainScene comp = gd.GetMainSceneComponent();

            if (comp != null)
            {
                comp.obj_connecting.SetActive(false);

                comp.cLineMsg.SetMsg(gd.ChangeLanguage("@networkError", false), 1, 0);
            }
        }
    }
    #endregion
}

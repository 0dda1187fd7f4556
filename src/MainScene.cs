/*
 * Drives the main lobby screen. Awake fills the version label, speech data, tutorial objects,
 * dungeon lock and most status labels through Make. Start marks the scene and popup state as MAIN,
 * then shows the contents 1.5 seconds later. CoShowContents then takes one path in order: name
 * entry on first run, a pending dungeon result, the intro dialog, a saved speech, the tutorial
 * chain, and last the rebirth result or unlock popup. Button handlers open popups through
 * PopupManager, server replies come back through the Received methods, and state lives in the
 * PersistData and GameData singletons.
 */
using DG.Tweening;
using System.Text.RegularExpressions;
using UnityEngine;

public class MainScene : MonoBehaviour {

    public UILabel txt_ver;

    public DialogSystem dialogSystem;
    public TutorSystem tutorSystem;

    public GameObject popExit;
    public GameObject popInput;
    public GameObject popStageChange;
    
    public PopUnlock cPopUnlock; // 해금
    public PopDungeon cPopDungeon; // 타워

    public GameObject cartoonPlayer;

    public GameObject collectNoti;
    public GameObject contents;

    // pop 창
    public PopSave cPopSave; // 저장(복사)
    public PopMonth cPopMonth; // 월정액

    public GameObject boxGPG;

    // 상태창
    public UILabel txt_stageNo;
    public UILabel txt_killNum;
    public UILabel txt_playTime;
    public UILabel txt_gold;
    public UILabel txt_stone;
    public UILabel txt_key;
    public UILabel txt_ether;
    public UILabel txt_soul;
    public UILabel txt_posion;
    public UILabel txt_awStone;
    public UILabel txt_name;
    public UILabel txt_level;
    public UILabel txt_exp_num;
    public UISprite spr_exp_fg;

    public UILabel txt_fightPower;
    public UILabel txt_viability;

    public Transform attr;
    
    public GameObject equipNoti;
    public GameObject friendNoti;

    public UILabel txt_box_noti_num;

    public UILabel txt_rebirth_num;

    public GameObject btn_dungeonLock;
    
    /// <summary>
    /// Both singletons are fetched when the component is created, so every method here reads and
    /// writes the same shared instances.
    /// </summary>
    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();
    public PopupManager cPopMan;
    public Loading cLoading;
    public PopOption cPopOption;
    public PopEquip cPopEquip;
    public PopFriend cPopFriend;
    public PopShop cPopShop;
    public PopMail cPopMail;
    public LineMsg cLineMsg;

    public PopRebirthResult cPopRebirthResult;

    public HeroPlay cHeroPlay;
    public Transform pos_hero_main;
    public Transform pos_hero_equip;
    public Transform pos_hero_collection;
    public Transform pos_hero_avatar;

    /// <summary>
    /// Page dots for the three equipment sets; SetPage indexes them by pd.curEquipSlotIdx, so at
    /// least three entries are needed.
    /// </summary>
    public UISprite[] spr_circles;
    
    /// <summary>
    /// Busy indicator shown while waiting on a server reply; the mail list and nickname reply
    /// handlers hide it.
    /// </summary>
    public GameObject obj_connecting;
    
    void Awake() {

        // 화면 sleep을 풀어줌
        Screen.sleepTimeout = -1;
        //무조건 스크린 버튼은 사용하지 않음
        useGUILayout = false;             
        //타임스케일 변경 해줌.....................
        Time.timeScale = 1f;

        // Android builds and the Windows editor get an extra suffix on the version label; every
        // other platform shows the bare version.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {
            txt_ver.text = "v" + gd.strClientVersion + "i";
        }
        else {
            txt_ver.text = "v" + gd.strClientVersion;
        }

        // Speech data is set before anything can open a dialog, since CheckDialogSystem and
        // CheckTutoMode run later from CoShowContents.
        dialogSystem.SetSpeechData(gd.mainSpeechDBList);

        // 튜툐리얼 시스템 초기화
        tutorSystem.RegistUIObjects();
        // RegistUIObjects is called while the tutorial object is still active, then it is hidden
        // until later CheckEvent calls drive it.
        tutorSystem.gameObject.SetActive(false);

        SetDungeonButton();

        if (!gd.bFirstLoaded) {
            gd.bFirstLoaded = true;
        }

        // Contents stay hidden until CoShowContents fades them in, so the labels Make fills below
        // appear together with the fade.
        contents.SetActive(false);

        Make();
    }

    // 해금 층 이하면 던전 사용 안하게 처리
    public void SetDungeonButton() {
        // Indexing [0] needs a non-empty tier list. The lock stays on until maxStage is strictly
        // above the first tier's UnlockStage: with UnlockStage 30, a maxStage of 30 keeps it
        // locked and 31 removes it.
        TierDB tierDB = gd.challengeTierDBList[0];
        if(pd.maxStage > tierDB.UnlockStage) {
            btn_dungeonLock.SetActive(false);
        }
        else {
            btn_dungeonLock.SetActive(true);
        }
    }

    private void Start() {

        // Scene and popup state are set to MAIN here; Update reacts to the back key only while
        // popState is MAIN.
        gd.curScene = GameType.E_SceneType.MAIN;

        cPopMan.popState = GameType.E_PopupState.MAIN;

        // Invoke calls by method name, so renaming CoShowContents would break this call without a
        // compile error; the delay runs on scaled time, which Awake set to 1.
        Invoke("CoShowContents", 1.5f);
    }

    private void OnDisable() {
    }

    private void Update() {
        // The back key opens the exit popup only on the bare main screen with no single popup
        // open, outside tutorials and the intro, and only if neither a dialog nor the exit popup
        // is already showing.
        if (cPopMan.popState == GameType.E_PopupState.MAIN && !gd.isSinglePop) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (gd.isTutor)
                    return;

                // 인트로를 보고 있는 동안은 메인에서 뒤로가기 키 금지
                if (pd.intro == 0) {
                    return;
                }

                if (!dialogSystem.gameObject.activeSelf
                    && !popExit.activeSelf) {
                    popExit.SetActive(true);
                }

            }
        }
    }
    
    private void CoShowContents() {
        // Hero and contents are switched on first so the fade plays on every path below, including
        // the early returns.
        cHeroPlay.gameObject.SetActive(true);
        contents.SetActive(true);
        contents.GetComponent<FadeAlpha>().Play();

        // 최초 실행 계정 생성시 이름을 넣어 주어야 한다.
        if (!PlayerPrefs.HasKey("heroname")) {
            // Without a saved name nothing else runs here; the name flow ends in ReceivedHeroName,
            // which calls CheckTutoMode for the intro.
            OpenPopInput();
        }
        else {
            // 이름 설정
            pd.heroName = PlayerPrefs.GetString("heroname");
            LangMgr.Instance.SetUILabelFont(txt_name);
            txt_name.text = pd.heroName;

            // 스테이지 재시작에 따른 튜토리얼 결과 보기
            if (gd.isResultMode) {
                // A return from a dungeon run shows its result, then clears both flags so the
                // result is not shown again on the next visit to this scene.
                cPopDungeon.SetResult(gd.stageMode);
                gd.isResultMode = false;
                gd.stageMode = GameType.E_StageMode.NORMAL;
                PlayBGM();
            }
            else {
                // 튜토 리얼 체크, 튜토리얼 시에는 빠져나감
                if (CheckTutoMode()) {
                    // An unfinished intro shows the start dialog instead and skips music and
                    // everything after it.
                    return;
                }

                PlayBGM();

                // 스피치 처리
                if (PlayerPrefs.HasKey("speech")) {
                    // A speech id left in PlayerPrefs is shown once. The key is deleted even if
                    // CheckDialogSystem finds the speech missing or already cleared, and returning
                    // here skips the rebirth and unlock popups for this visit.
                    string spchId = PlayerPrefs.GetString("speech");
                    // 다이얼로그 인 경우에는 OnFinishDialogSystem에서 리워드 보여준다.
                    CheckDialogSystem(spchId);
                    PlayerPrefs.DeleteKey("speech");
                    return;
                }
                else {
                    // 플레이 이벤트 튜토 처리
                    if (!pd.speechClearList.ContainsKey("tutor_play_game")) {

                        // 선행 튜토리얼을 건너 띄면 처음부터 시작
                        if (!pd.speechClearList.ContainsKey("tutor_equip_enhance")) {
                            // Each checked marker is the last step of one tutorial chain. The
                            // first missing marker restarts that chain from its button event, in
                            // the order equip, pub, friend, button help, shop. With all five
                            // present, tutor_play_game fires.
                            tutorSystem.CheckEvent("tutor_equip_btn", false);
                            return;
                        }
                        else if (!pd.speechClearList.ContainsKey("tutor_pub_refresh_ok")) {
                            tutorSystem.CheckEvent("tutor_pub_btn", false);
                            return;
                        }
                        else if (!pd.speechClearList.ContainsKey("tutor_friend_party_ok")) {
                            tutorSystem.CheckEvent("tutor_friend_btn", false);
                            return;
                        }
                        else if (!pd.speechClearList.ContainsKey("tutor_btn_desc_2")) {
                            tutorSystem.CheckEvent("tutor_btn_desc_1", false);
                            return;
                        }
                        else if(!pd.speechClearList.ContainsKey("tutor_shop_buy_ok")) {
                            tutorSystem.CheckEvent("tutor_shop_btn", false);
                            return;
                        }
                        else {
                            // This branch does not return, so the rebirth or unlock popup below
                            // can open in the same pass.
                            tutorSystem.CheckEvent("tutor_play_game", true);
                        }
                    }

                    if (gd.rebirthStage > 0) {
                        // A nonzero rebirthStage is handed to the result popup and reset to 0 so
                        // it shows once; in that case the unlock popup is not checked this time.
                        cPopRebirthResult.SetData(gd.rebirthStage);
                        cPopRebirthResult.gameObject.SetActive(true);
                        gd.rebirthStage = 0;
                    }
                    else {
                        CheckPopUnlock();
                    }
                }               
            }
        }
    }
    
    void CheckPopUnlock() {
        // 결과 창 보여주기에서 튜토 처리
        if(gd.unlockFriendSlotList.Count > 0 || gd.unlockDungeonSlotList.Count > 0) {
            cPopUnlock.OpenUnlock();
        }
    }

    void SetPlayTime() {
        // Splits total seconds into h:m:s. For example 3725 gives 1 hour, 125 / 60 = 2 minutes and
        // 5 seconds, shown as 01:02:05; hours past 99 print more than two digits.
        float sec = (float)pd.playTime;
        int hour = (int)(sec / 3600f);
        int min = (int)((sec % 3600) / 60f);
        int resultSec = (int)(sec % 60);

        txt_playTime.text = string.Format("{0:00}:{1:00}:{2:00}", hour, min, resultSec);
    }

    public void OkRebirthResult() {
        // The boss message shows only when the boss flag is set, and the flag is cleared so the
        // message appears once.
        if (gd.isBossDie) {
            gd.isBossDie = false;
            cLineMsg.SetMsg(gd.GetTxt("TXT_CLEAR_BOSS"), 3f, 0f);
        }
    }

    public bool CheckDialogSystem(string spchId) {
        // Shows a speech only if it exists in the main speech table and is not in the cleared
        // list, and marks it cleared at once, so each speech plays at most once; the return value
        // tells whether a dialog opened.
        if (gd.mainSpeechEntryDBList.ContainsKey(spchId)
            && !pd.speechClearList.ContainsKey(spchId)) {
            SpeechEntryDB dialogDB = gd.mainSpeechEntryDBList[spchId];
            dialogSystem.Show(dialogDB);
            pd.SetSpeechClear(spchId);
            return true;
        }
        return false;
    }

    public void OnFinishDialogSystem() {
        // 게임으로 넘어 갈때
        if (dialogSystem.speechId == "게임시작") {
            gd.stageMode = GameType.E_StageMode.NORMAL;
            cLoading.LoadLevel("GameScene");
        }
        // 장비1 튜토 완료 후 장비 획득
        else if (dialogSystem.speechId == "장비획득4") {
            cPopEquip.ObtainEquipItem("W_2_0", 0, false);
            cPopEquip.ObtainEquipItem("WS_2_0", 0, false);
            pd.SaveEquipItem();

            // After this grant the equipment tutorial is started from its button event.
            tutorSystem.CheckEvent("tutor_equip_btn", true);
        }
        else if (dialogSystem.speechId == "장비획득31") {
            cPopEquip.ObtainEquipItem("W_1_0", 0, false);
            cPopEquip.ObtainEquipItem("WS_1_0", 0, false);
            pd.SaveEquipItem();
        }
        else if (dialogSystem.speechId == "장비획득201") {
            cPopEquip.ObtainEquipItem("W_0_21", 0, false);
            pd.SaveEquipItem();
        }

        if (dialogSystem.speechId == "장비관리") {
            tutorSystem.CheckEvent("tutor_equip_sel", true);
        }
        else if (dialogSystem.speechId == "선술집") {
            tutorSystem.CheckEvent("tutor_pub_sel", true);          
        }
        else if (dialogSystem.speechId == "동료관리") {
            tutorSystem.CheckEvent("tutor_friend_sel", true);
        }
        else if (dialogSystem.speechId == "상점") {
            tutorSystem.CheckEvent("tutor_shop_sel", true);
        }
    }

    public void OpenPopInput() {
        popInput.SetActive(true);
    }

    public bool CheckTutoMode() {
        // 처음 인트로로 돌아가야 한다.
        if (pd.intro == 0) { 
            // Indexing throws if the start speech is missing from the table. Finishing that dialog
            // reaches OnFinishDialogSystem, which loads GameScene, and the true result tells
            // CoShowContents to stop.
            SpeechEntryDB dialogDB = gd.mainSpeechEntryDBList["게임시작"];
            dialogSystem.Show(dialogDB);
            return true;
        }
        return false;
    }

    public void PlayBGM() {
        // Music starts only with a positive saved volume; at 0, Play is never called. Needs an
        // AudioSource on this object.
        if (pd.bgmVolume > 0f) {
            GetComponent<AudioSource>().volume = pd.bgmVolume;
            GetComponent<AudioSource>().Play();
        }
    }

    public void StopBGM() {
        GetComponent<AudioSource>().Stop();
    }

    private void Make() {
        // Labels come first, then InitEquip runs before SetPowerData and SetHeroStatData, the same
        // order the equipment set buttons use; the hero is placed at the main anchor before the
        // page dots are set.
        SetTopData();
        SetInfo();
        CalcExpGage();

        // 장비 차지 계산
        cPopEquip.InitEquip();
        cPopEquip.SetPowerData(txt_fightPower, txt_viability);
        cPopEquip.SetHeroStatData(attr);
        SetButtonBoxNum();
        SetHeroChar(GameType.E_PopupState.MAIN);
        SetPage();        
    }

    public void SetTopData() {
        txt_gold.text = AddComma(pd.gold);
        txt_stone.text = AddComma(pd.stone);
        txt_key.text = AddComma(pd.key);
        txt_ether.text = AddComma(pd.ether);
        txt_soul.text = AddComma(pd.soul);
        txt_posion.text = AddComma(pd.potion);
        txt_awStone.text = AddComma(pd.awStone);
    }
    
    string AddComma(int number) {
        // n0 groups thousands by the current culture with no decimals; for example 1234567 shows
        // as 1,234,567 under an English culture.
        return string.Format("{0:n0}", number);
    }

    public void SetHeroChar(GameType.E_PopupState s) {
        // Keeps the current local z and replaces x and y per state. Setting parent keeps the world
        // position, so the local position is written after reparenting. States not listed leave
        // the hero where it is.
        Vector3 pos = cHeroPlay.transform.localPosition;
        if (s == GameType.E_PopupState.MAIN) {
            pos.x = 0f; pos.y = -95f;
            cHeroPlay.transform.parent = pos_hero_main;
            cHeroPlay.transform.localPosition = pos;
            cHeroPlay.SetScale(1.8f);
            
            cHeroPlay.SetSortOrder(2);
            cHeroPlay.SetShadow(true);
        }
        else if(s == GameType.E_PopupState.POP_EQUIP) {
            pos.x = 0; pos.y = -110f;
            cHeroPlay.transform.parent = pos_hero_equip;
            cHeroPlay.transform.localPosition = pos;
            cHeroPlay.SetScale(1.8f);
            
            cHeroPlay.SetSortOrder(3);
            cHeroPlay.SetShadow(false);
        }
        else if (s == GameType.E_PopupState.POP_COLLECTION) {
            pos.x = -164f; pos.y = 24f;
            cHeroPlay.transform.parent = pos_hero_collection;
            cHeroPlay.transform.localPosition = pos;
            cHeroPlay.SetScale(1.5f);
            
            cHeroPlay.SetSortOrder(3);
            cHeroPlay.SetShadow(false);
        }
        else if (s == GameType.E_PopupState.POP_AVATAR) {
            pos.x = -20f; pos.y = 100f;
            cHeroPlay.transform.parent = pos_hero_avatar;
            cHeroPlay.transform.localPosition = pos;
            cHeroPlay.SetScale(1.8f);
            
            cHeroPlay.SetSortOrder(6);
            cHeroPlay.SetShadow(false);
        }
    }

    public void SetPage() {
        // All three dots are reset before the current one is highlighted; curEquipSlotIdx must
        // stay in 0..2, which the equipment set buttons keep by wrapping.
        for(int i=0; i<3; ++i) {
            spr_circles[i].spriteName = "circle_2";
        }
        spr_circles[pd.curEquipSlotIdx].spriteName = "circle_1";
    }

    public void SetInfo() {
        txt_stageNo.text = pd.curStageNo.ToString();
        txt_killNum.text = pd.killNum.ToString();
        SetPlayTime();
        txt_level.text = pd.heroData.Level.ToString();

        // The badge's parent is hidden when the rebirth count is 0, so no zero badge appears.
        if (pd.rebirthNum > 0) {
            txt_rebirth_num.text = pd.rebirthNum.ToString();
            txt_rebirth_num.transform.parent.gameObject.SetActive(true);
        }
        else {
            txt_rebirth_num.transform.parent.gameObject.SetActive(false);
        }
    }

    public void SetButtonBoxNum() {
        // Same badge rule as rebirth: the box count shows only when at least one box is held.
        if (pd.obtainedBoxList.Count > 0) {
            txt_box_noti_num.text = pd.obtainedBoxList.Count.ToString();
            txt_box_noti_num.transform.parent.gameObject.SetActive(true);
        }
        else {
            txt_box_noti_num.transform.parent.gameObject.SetActive(false);
        }
    }

    public void SetTicketNum() {
    }

    public void SetButtonNoti() {
        equipNoti.SetActive(gd.newEquipNoti);
        friendNoti.SetActive(gd.newFriendNoti);
    }

    public void CalcExpGage() {
        // 경험치 원본에 맞게 계산
        UnitData heroData = pd.heroData;
        // The gauge is left untouched when there is no hero data or MaxExp is not positive, which
        // also avoids dividing by zero. Negative or NaN ratios become 0. For example, Exp 250 of
        // MaxExp 1000 gives fill 0.25 and text 25.0%.
        if(heroData != null) {
            float exp = heroData.Exp;
            float maxExp = heroData.MaxExp;
            if(maxExp > 0f) {
                float per = exp / maxExp;
                if(per <= 0 || float.IsNaN(per)) {
                    per = 0;
                }
                spr_exp_fg.fillAmount = per;
                txt_exp_num.text = string.Format("{0:F1}%", per * 100f);
            }
        }
    }

    public void OnClickInfoExt(GameObject go) {
        if (go.activeSelf) {
            go.SetActive(false);
        }
        else {
            go.SetActive(true);
        }
    }

    #region 재화 이벤트

    public void OnClickGold() {
        // Each currency button picks the shop tab first, then opens the shop popup; the ether
        // button does nothing.
        cPopShop.curTab = GameType.E_ShopTab.GOLD;
        cPopMan.OpenPopup(GameType.E_PopupState.POP_SHOP);
    }

    public void OnClickStone() {
        cPopShop.curTab = GameType.E_ShopTab.STONE;
        cPopMan.OpenPopup(GameType.E_PopupState.POP_SHOP);
    }

    public void OnClickKey() {
        cPopShop.curTab = GameType.E_ShopTab.ETC;
        cPopMan.OpenPopup(GameType.E_PopupState.POP_SHOP);
    }

    public void OnClickEther() {
    }

    public void OnClickAwStone() {
        cPopShop.curTab = GameType.E_ShopTab.AWSTONE;
        cPopMan.OpenPopup(GameType.E_PopupState.POP_SHOP);
    }
    #endregion

    #region 버튼 처리
    // 던전 설정
    public void OnClickManageDungeon() {
        // 해금 층 이하일때 메시지 보여주기
        TierDB tierDB = gd.challengeTierDBList[0];
        // Uses the same strictly greater check as SetDungeonButton; below it, a line message shows
        // with the unlock stage formatted into the text.
        if (pd.maxStage > tierDB.UnlockStage) {

            // On the first entry the cartoon plays instead, and FinishCartoon opens the dungeon
            // popup afterwards.
            if (!PlayCartoon()) {
                cPopMan.OpenPopup(GameType.E_PopupState.POP_DUNGEON);
            }
        }
        else {

            cLineMsg.SetMsg(string.Format(gd.GetTxt("TXT_CLEAR_FLOOR"), tierDB.UnlockStage), 1f, 0f);
        }
        
    }

    private bool PlayCartoon() {
        // A stored 0, or no key at all, means the cartoon has not been seen.
        int curStage = PlayerPrefs.GetInt("cartoon_dungeon", 0);
        if (curStage == 0) {
            cartoonPlayer.SetActive(true);
            return true;
        }
        else {
            cartoonPlayer.SetActive(false);
        }
        return false;
    }

    public void FinishCartoon() {
        cPopMan.OpenPopup(GameType.E_PopupState.POP_DUNGEON);

        // The seen flag is saved only when PersistData.IsLackBattery() is false; otherwise the
        // cartoon plays again on the next entry.
        if (!PersistData.IsLackBattery()) {
            PlayerPrefs.SetInt("cartoon_dungeon", 1);
            PlayerPrefs.Save();
        }
    }

    public void OnClickManageEquip() {
        tutorSystem.ClickEvent();
        cPopEquip.SelectedTap(GameType.E_EquipType.ALL);
        cPopMan.OpenPopup(GameType.E_PopupState.POP_EQUIP);
    }

    public void OnClickManageFriend() {
        tutorSystem.ClickEvent();
        cPopMan.OpenPopup(GameType.E_PopupState.POP_FRIEND);
    }

    public void OnClickManagePub() {
        tutorSystem.ClickEvent();
        cPopMan.OpenPopup(GameType.E_PopupState.POP_PUB);
    }

    public void OnClickManageMagic() {
        cPopMan.OpenPopup(GameType.E_PopupState.POP_MAGIC);
    }

    public void OnClickManageCollection() {
        cPopMan.OpenPopup(GameType.E_PopupState.POP_COLLECTION);
    }

    public void OnClickManageShop() {
        tutorSystem.ClickEvent();
        cPopShop.curTab = GameType.E_ShopTab.BOX;
        cPopMan.OpenPopup(GameType.E_PopupState.POP_SHOP);
    }

    public void OnClickManageOption() {
        cPopMan.OpenPopup(GameType.E_PopupState.POP_OPTION);
    }

    public void OnClickManageBox() {
        cPopMan.OpenPopup(GameType.E_PopupState.POP_BOX);
    }
    

    public void OnClickManageMail() {
        obj_connecting.SetActive(true);
        // The old list is cleared before asking the server; ReceivedMailList hides the busy
        // indicator and opens the mail popup when the reply arrives.
        pd.mailBoxList.Clear();
        ClientManager.Instance.SendGetMailBox(pd.googleId, pd.heroName);
    }

	public void OnClickManageMonth() {
        // The state is set to CHECK before both requests are sent, so it is already in place when
        // replies come back.
        ClientManager.Instance.eMonthStae = ClientManager.E_MonthState.CHECK;
        ClientManager.Instance.SendCommand(pd.googleId, "CHECKSTONE:month1");
        ClientManager.Instance.SendCommand(pd.googleId, "CHECKSTONE:month2");
    }

    public void OnClickPlay() {
        tutorSystem.ClickEvent();
        // Clears result mode and resets stage mode to normal, so the next lobby visit does not
        // take the dungeon result path in CoShowContents.
        gd.isResultMode = false;
        gd.stageMode = GameType.E_StageMode.NORMAL;
        cLoading.LoadLevel("GameScene");
    }

    public void AdsCanceld() {
    }

    public void AdsFinished() {
        // Adds 10 keys and refreshes the currency labels.
        pd.AddKey(10);
        SetTopData();
    }
    #endregion

    // 장비 설정 이전 보기
    public void OnClickEquipSetPrev() {
        // Wraps through sets 0..2, so from 0 it goes to 2. It saves the index, then rebuilds
        // equipment and readouts in the same order as Make.
        pd.curEquipSlotIdx--;
        if(pd.curEquipSlotIdx < 0) {
            pd.curEquipSlotIdx = 2;
        }
        pd.SaveEquipSlotIdx();

        cPopEquip.InitEquip();
        cPopEquip.SetPowerData(txt_fightPower, txt_viability);
        cPopEquip.SetHeroStatData(attr);
        SetPage();
    }

    // 장비 설정 다음 보기
    public void OnClickEquipSetNext() {
        // From 2 it wraps to 0; the rest mirrors OnClickEquipSetPrev.
        pd.curEquipSlotIdx++;
        if (pd.curEquipSlotIdx > 2) {
            pd.curEquipSlotIdx = 0;
        }
        pd.SaveEquipSlotIdx();

        cPopEquip.InitEquip();
        cPopEquip.SetPowerData(txt_fightPower, txt_viability);
        cPopEquip.SetHeroStatData(attr);
        SetPage();
    }

    public void OnClickGPG() {
        if (!boxGPG.activeSelf) {
            boxGPG.SetActive(true);
        }
        else {
            boxGPG.SetActive(false);
        }
    }

    public void SetPopSubState(GameType.E_PopupSubState ss) {
        cPopMan.popSubState = ss;
    }

    public void OnClickStageChange() {
        // Stages above 5000 cannot open the stage change popup; a message shows instead.
        if (pd.curStageNo > 5000) {
            cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_JUMP_STAGE"), 1f, 0f);
        }
        else {
            popStageChange.SetActive(true);
        }
    }
    
    public void OnExit() {
        Application.Quit();
    }

    public void OnClickResetData() {
        pd.ResetData();
        cLineMsg.SetMsg("데이터가 초기화 되었습니다.", 1f, 0f);
    }

    public void ReceivedNick(ErrorCode status) {
        // Statuses not listed do nothing in the switch. E_NICKOK keeps the busy indicator on and
        // sends the save request, whose E_DONESAVE reply finishes in ReceivedHeroName.
        switch (status) {
            case ErrorCode.E_NOTNICK:
                obj_connecting.SetActive(false);
                cLineMsg.SetMsg(gd.GetTxt("TXT_NICK_RENAME"), 1f, 0f);
                break;
            case ErrorCode.E_NICKOK:
                ClientManager.Instance.SendSaveNick(pd.googleId, pd.heroName);
                break;
            case ErrorCode.E_DONESAVE:
                obj_connecting.SetActive(false);
                ReceivedHeroName();
                break;
        }
        // This runs for every status, including ones not handled above.
        popInput.GetComponent<PopInput>().CancelNoCallbackSendCheckNick();
    }

    public void ReceivedHeroName() {
        // Saves the name and runs CheckTutoMode before closing the input popup, so a player with
        // intro still 0 goes straight into the start dialog.
        LangMgr.Instance.SetUILabelFont(txt_name);
        txt_name.text = pd.heroName;
        pd.SaveHeroName();
        CheckTutoMode();
        popInput.gameObject.SetActive(false);
    }

    // 메일 리스트 획득
    public void ReceivedMailList() {
        obj_connecting.SetActive(false);
        cPopMan.OpenPopup(GameType.E_PopupState.POP_MAIL);
    }

    public void ReceivedItem(string itemType, int amount) {
        // Item strings carry an id after a colon. For equip and box, the part after the first
        // colon is used, and a colon must be present or splits[1] throws. Friend and avatar items
        // are not handled here, and anything else is passed to cPopShop.AddMoney with its amount.
        // Currency labels refresh at the end in every case.
        if (itemType.StartsWith("equip")) {
            string[] splits = Regex.Split(itemType, ":");
            cPopEquip.ObtainEquipItem(splits[1], 0, false);
            pd.SaveEquipItem();
        }
        else if (itemType.StartsWith("friend")
            || itemType.StartsWith("avatar")) {
        }
        else if (itemType.StartsWith("box")) {
            string[] splits = itemType.Split(':');
            // Creates one box per unit of amount, then saves once after the loop; an amount of 0
            // adds nothing but still saves and refreshes the badge.
            for (int i = 0; i < amount; ++i) {
                BoxData boxData = RewardMgr.Instance.CreateBox(splits[1], 1);
                pd.AddBoxItem(boxData, false);
            }
            pd.SaveBoxItem();
            SetButtonBoxNum();
        }
        else {
            cPopShop.AddMoney(itemType, amount);
        }

        SetTopData();
    }

    public void ReceivedNoExistMail() {
        // After the message, the local list is cleared and the mailbox is requested again.
        cLineMsg.SetMsg(gd.GetTxt("TXT_NOT_EXIST_MAIL"), 1f, 0f);
        pd.mailBoxList.Clear();
        ClientManager.Instance.SendGetMailBox(pd.googleId, pd.heroName);
    }
}

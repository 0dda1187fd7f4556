/*
 * Runs the box storage popup: slot grid, key count, slot extension and box opening. Make lays out
 * the fixed pool of slot children from the saved box list and the unlocked slot count, and is
 * rerun on enable and after each extension. Extending is a two-step exchange: OpenExtendSlot looks
 * up the price, stores it in moneyType and cost and shows the confirm popup, and
 * OnExtendSlotResult later charges that stored price. Boxes open in one pass through OnClickOnce
 * or one every 0.2 s through the CoOpenAll coroutine, which isAllOpening guards against starting
 * twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//박스 리스트 팝업
public class PopBox : PopBase {
    public UIScrollView scrollview;         //스크롤 뷰
    public Transform contents;              //아이템이 들어가 있는 박스를 가지고 있을 스크롤 안의 아이템들의 부모 오브젝트

    public UILabel txt_total;               //박스 최대 개수 텍스트
    public UILabel txt_key;                 //박스보유 열쇠 갯수 텍스트   
    public PopBoxInfo cPopBoxInfo;          //박스 정보 팝업
    public PopExtendSlot cPopExtendSlot;    //박스 슬롯확장 팝업
    public GameObject popLackKey;           //열쇠 부족 팝업
    public AudioClip snd_open;              //박스 오픈 사운드
    public AudioClip snd_extend;            //박스 슬롯확장 사운드
    public AudioClip snd_slot_equip;        //박스 슬롯 확장 사운드
    public GameObject prefab_normalEff;     //박스 획득 효과
    public GameObject prefab_rareEff;       //박스 획득 희귀 효과
    public GameObject prefab_legendEff;     //박스 획득 레전드 효과

	GameData gd = GameData.GetInstance();
	PersistData pd = PersistData.GetInstance();
    
    string moneyType;
    int cost;

    //한번에 모든 박스 개봉 시도중인가
    public bool isAllOpening { get; set; }

    void Awake()
    {   
    }

    void OnEnable()
    {
        Make();
        scrollview.ResetPosition();

        main.CheckDialogSystem("창고");
    }

    /// <summary>
    /// Closing stops any open-all run, refreshes the main screen's box count, hides the sub-popups
    /// and, when equipItemList is not empty, starts the related dialog check.
    /// </summary>
    void OnDisable()
    {
        StopOpenAll();
        main.SetButtonBoxNum();

        cPopBoxInfo.gameObject.SetActive(false);
        cPopExtendSlot.gameObject.SetActive(false);
        popLackKey.SetActive(false);

        if (pd.equipItemList.Count > 0) {
            main.CheckDialogSystem("장비획득");
        }
    }

    public void SetTotal() {
        txt_total.text = pd.obtainedBoxList.Count + "/" + pd.openBoxInvenNum;
    }

    public void SetKey()
    {
        txt_key.text = pd.key.ToString();
    }

    public override void Make () 
    {
        // With openBoxInvenNum 12 and 3 boxes, slots 0–2 show boxes, 3–11 are empty, 12–17 show as
        // locked and every later slot stays hidden.
        const int EXTEND_NUM = 6;

        for (int i = 0; i < contents.childCount; i++) {
            Transform slot = contents.GetChild(i);
            slot.gameObject.SetActive(false);
            if (i < pd.openBoxInvenNum) {
                slot.gameObject.SetActive(true);
                BoxItem boxitem = slot.GetComponent<BoxItem>();
                if (i < pd.obtainedBoxList.Count) {
                    boxitem.SetData(pd.obtainedBoxList[i]);
                }
                else {
                    boxitem.SetData(null);
                }
            }
            else if (i < pd.openBoxInvenNum + EXTEND_NUM) {
                BoxItem boxitem = slot.GetComponent<BoxItem>();
                boxitem.SetLock();
                slot.gameObject.SetActive(true);
            }
        }

        SetTotal();
        SetKey();
    }

    public void OpenEffect(Transform slot)
    {
        GameObject eff = null;
        // prefab_legendEff is the only prefab used here; the effect copy is destroyed after 2 s
        // even if an animation is still running.
        eff = prefab_legendEff;

        if (eff == null) {
            return;
        }

        GameObject go = GameObject.Instantiate(eff) as GameObject;
        go.transform.parent = slot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        for (int i = 0; i < go.transform.childCount; i++) {
            tk2dSpriteAnimator anim = go.transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();

            if (anim != null) {
                // Each child animator hides its own object when its clip ends, ahead of the 2 s
                // destroy.
                anim.AnimationCompleted = EffectAnimationCompleted;
                anim.Play();
            }
        }

        GameObject.Destroy(go, 2f);
    }

    void EffectAnimationCompleted (tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip) {
        anm.gameObject.SetActive(false);
    }

    //슬롯 확장
    public void OpenExtendSlot()
    {
        main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);

        // Prices are stored per six-slot step: with 12 unlocked slots this reads boxLockDBList row
        // 1, with 18 row 2.
        int typeIdx = (pd.openBoxInvenNum / 6) - 1;        
        moneyType = gd.boxLockDBList[typeIdx].Type;
        cost = gd.boxLockDBList[typeIdx].Cost;

        cPopExtendSlot.SetData(cost, moneyType);
        cPopExtendSlot.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only "stone" and "awstone" map to a balance; any other type reads as 0, so a positive cost
    /// for it always fails the check in OnExtendSlotResult.
    /// </summary>
    private int GetOwnMoney(string type) {
        if (type == "stone") {
            return pd.stone;
        }
        else if (type == "awstone") {
            return pd.awStone;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// An unknown money type shows no message.
    /// </summary>
    private void ShowNotEnoughMsg(string moneyType) {
        if (moneyType == "stone") {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"));
        }
        else if (moneyType == "awstone") {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_AWSTONE"));
        }
    }

    public void OnExtendSlotResult()
    {
        // The sub-popup state is cleared before any check so the back key works again even when
        // the extension is refused.
        main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);

        const int EXTEND_CNT = 6;

        //강화석 체크
        if (GetOwnMoney(moneyType) < cost) {
            //강화석 부족
            ShowNotEnoughMsg(moneyType);
            return;
        }

        // Extension is refused at 180 unlocked slots, or when the slot pool has fewer than six
        // children beyond the current count.
        if (pd.openBoxInvenNum >= 180) {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_DONT_EXTEND_SLOT"));
            return;
        }

        if (contents.childCount < pd.openBoxInvenNum + EXTEND_CNT) {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_DONT_EXTEND_SLOT"));
            return;
        }

        if (snd_extend != null) {
            NGUITools.PlaySound(snd_extend, pd.sfxVolume);
        }
             
        // Six slots are added and the stored cost is passed negated to AddMoney, then the top bar
        // and the grid are redrawn.
        pd.AddBoxInven(EXTEND_CNT);
        pd.AddMoney(moneyType, -cost);
        main.SetTopData();

        Make();
    }

    public void Close()
    {        
        main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
        
    }

    public void OnLackKeyResult()
    {
        main.OnClickKey();
    }

    //상단 일괄 오픈 버튼
    public void OnClickOnce () {
        if (isAllOpening) {
            return;
        }

        // Opens every unopened box in one frame, stopping at the first box that fails to open; a
        // slot with no boxData shows TXT_OPEN_BOX_ALL and ends the pass.
        if (pd.obtainedBoxList.Count > 0) {
            for (int i = 0; i < contents.childCount; i++) {                
                    BoxItem item = contents.GetChild(i).GetComponent<BoxItem>();                    

                    if (item.boxData != null) {
                        if (item.boxData.isOpened) {
                            continue;
                        }

                        if (!item.OpenBox()) {
                            return;
                        }
                    }
                    else {
                        main.cLineMsg.SetMsg(gd.GetTxt("TXT_OPEN_BOX_ALL"));
                        return;
                    }                
            }
        }
    }

    public void OnClickOpenAll () {
        if (isAllOpening) {
            return;
        }

        if (pd.obtainedBoxList.Count > 0) {
            // Started by name so StopOpenAll can stop it with StopCoroutine(string), which only
            // stops coroutines started that way.
            StartCoroutine("CoOpenAll");
        }
    }

    IEnumerator CoOpenAll () {
        isAllOpening = true;

        for (int i = 0; i < contents.childCount; i++) {
            BoxItem item = contents.GetChild(i).GetComponent<BoxItem>();

            if (item.boxData != null) {
                if (item.boxData.isOpened) {
                    continue;
                }

                // A failed open ends the run and clears isAllOpening so both open buttons respond
                // again.
                if (!item.OpenBox(true)) {
                    isAllOpening = false;
                    yield break;
                }

                // 애니메이션+사운드 재생 시간
                yield return new WaitForSeconds(0.2f);
            }
            else {
                main.cLineMsg.SetMsg(gd.GetTxt("TXT_OPEN_BOX_ALL"));
                isAllOpening = false;
                yield break;
            }
        }
    }

    public void StopOpenAll()
    {
        StopCoroutine("CoOpenAll");
        isAllOpening = false;
    }
}

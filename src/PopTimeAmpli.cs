/*
 * Popup that sells the time-amplifier boost in two ways: slot 1 after a watched ad, slot 2 for
 * stones. While it is enabled the camera blur is on and game time is frozen, and disabling it
 * undoes both. Each slot opens its own confirm sub-panel. Confirming runs Supply, which writes the
 * boost level and remaining time to PersistData, then closes the sub-panel and the popup. Close
 * shuts an open sub-panel first and hides the popup only when none is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopTimeAmpli : PopEscapeKey
{
    public GameManager gm;
    public UnityStandardAssets.ImageEffects.Blur cBlur;
    public GameObject obj_sub1;
    public GameObject obj_sub2;
    public UILabel lb_cost;

    GameData gd = GameData.GetInstance();
    PersistData pd = PersistData.GetInstance();

    GameType.E_ShopSlot slotIndex;

    void OnEnable()
    {
        SetBlur(true);

        // isPause is cleared only in Close's last branch, not in OnDisable.
        gm.isPause = true;
        gm.SetTimeScale(0);
    }

    void OnDisable()
    {
        SetBlur(false);

        gm.ResetTimeScale();
    }

    void SetBlur(bool isEnable)
    {
        if (cBlur != null)
        {
            cBlur.enabled = isEnable;
        }
    }

    public override void Close()
    {
        // During the tutorial, neither the popup nor its sub-panels can be closed this way.
        if (gd.isTutor) return;

        if (obj_sub1.activeSelf) CloseSub1();
        else if (obj_sub2.activeSelf) CloseSub2();
        else
        {
            gm.isPause = false;

            this.gameObject.SetActive(false);
        }
    }

    //sub1
    void CloseSub1()
    {
        obj_sub1.SetActive(false);
    }
    //sub2
    void CloseSub2()
    {
        obj_sub2.SetActive(false);
    }

    public void SetData()
    {
        RefreshUI();

        this.gameObject.SetActive(true);
    }

    public void RefreshUI()
    {
        // Reads shop entry 3, the same entry OnClickSlot2Yes charges, so the shown price matches
        // the deduction.
        lb_cost.text = gd.newShopDBList[3].Cost.ToString();
    }

    public void OnClickSlot1()
    {
        if (gd.isTutor)
        {
            gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_BUY_3SPEED"), 1f, 0f);
            return;
        }

        slotIndex = GameType.E_ShopSlot.ETC_TIME_AMPLI_1;
        obj_sub1.SetActive(true);
    }

    public void OnClickSlot2()
    {
        if (!pd.speechClearList.ContainsKey("tutor_gspeed_buy_ok"))
        {
            gm.um.tutorSystem.ClickEvent();
            gm.um.tutorSystem.CheckEvent("tutor_gspeed_buy_ok", false);
        }

        slotIndex = GameType.E_ShopSlot.ETC_TIME_AMPLI_2;
        obj_sub2.SetActive(true);
    }

    public void OnClickSlot1Yes()
    {
        // Refuses the ad boost while time remains on a boost at slot 2's level.
        if (pd.timeAmpliRemain > 0 && pd.timeAmpliLevel == GetTimeAmpliLevel(GameType.E_ShopSlot.ETC_TIME_AMPLI_2))
        {
            gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_TIMEAMPLI_X3"), 1f, 0f);
            return;
        }

        if (!ADManager.Instance.IsAbleToShow())
        {
            gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_DONT_READY"), 1f, 0f);
            return;
        }

        // SuccessWatching runs only when the ad reports success.
        ADManager.Instance.Show(SuccessWatching, null);
    }

    void SuccessWatching()
    {
        Supply();
        gm.um.OnClickAmpli();
        // The sub-panel is closed first so the following Close takes its last branch and hides the
        // whole popup.
        CloseSub1();
        Close();
        gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_TIMEAMPLI_X2_ON"), 1f, 0f);
    }

    public void OnClickSlot1No()
    {
        CloseSub1();
    }

    int GetTimeAmpliLevel(GameType.E_ShopSlot sSlot)
    {
        // The slot enum value indexes the shop list. Ref holds text of the form key=number, and
        // the part after '=' is parsed, so "LV=2" gives 2.
        string tmp = gd.newShopDBList[(int)sSlot].Ref;
        string[] tmps = tmp.Split('=');
        return int.Parse(tmps[1]);
    }

    public void Supply()
    {
        int level = GetTimeAmpliLevel(slotIndex);

        // Both branches store the level and its duration from gameSpeedDBList. The second argument
        // is true only when the bought level equals the current one.
        if (level == pd.timeAmpliLevel)
        {
            pd.SetTimeAmpliLevel(level);
            pd.SetTimeAmpliRemain(gd.gameSpeedDBList[pd.timeAmpliLevel].Time, true);
        }
        else
        {
            pd.SetTimeAmpliLevel(level);
            pd.SetTimeAmpliRemain(gd.gameSpeedDBList[pd.timeAmpliLevel].Time, false);
        }
    }

    public void OnClickSlot2Yes()
    {
        if (!pd.speechClearList.ContainsKey("tutor_gspeed_buy_ok"))
        {
            gm.um.tutorSystem.ClickEvent();
        }

        int cost = (int)gd.newShopDBList[3].Cost;

        if (cost > pd.stone)
        {
            gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1f, 0f);
            return;
        }

        // Stones are deducted only after the balance check, and the money UI is refreshed after
        // Supply.
        pd.AddStone(-cost);

        Supply();
        gm.um.SetUIMoney();

        gm.um.OnClickAmpli();
        CloseSub2();
        Close();
        gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_TIMEAMPLI_X3_ON"), 1f, 0f);
    }

    public void OnClickSlot2No()
    {
        if (gd.isTutor)
        {
            gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_BUY_SEL_YES"), 1f, 0f);
            return;
        }

        CloseSub2();
    }
}

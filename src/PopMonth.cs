/*
 * Shows two monthly-pass slots, priced from shop entries 10 and 11, with their remaining days and
 * received-today flags. Each button's label switches on whether days remain. A claim sends a
 * GETSTONE command for its pass when active and not yet claimed today, shows a message when
 * already claimed, and closes this popup to open the shop when the pass has no days left.
 */
using UnityEngine;

public class PopMonth : PopBase {

    public Transform contents;
    public UILabel lb_button1;
    public UILabel lb_button2;

    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();

    void OnEnable()
    {
        Make();
    }

    void OnDisable()
    {

    }

    public override void Make()
    {
        NewShopDB db = gd.newShopDBList[10];

        Transform t = contents.GetChild(0);
        MonthSlot slot = t.GetComponent<MonthSlot>();
        slot.SetData(db.Count[0],pd.remainDaysOfMonth,pd.isReceivedToday);
        // The label key is @month6 while days remain and @month8 once the pass has run out.
        gd.SetLabelLanguage(lb_button1,(pd.remainDaysOfMonth>0)?"@month6":"@month8", false);

        NewShopDB db1 = gd.newShopDBList[11];
        t = contents.GetChild(1);
        slot = t.GetComponent<MonthSlot>();
        slot.SetData(db1.Count[0], pd.remainDaysOfMonth1, pd.isReceivedToday1);
        gd.SetLabelLanguage(lb_button2, (pd.remainDaysOfMonth1 > 0) ? "@month6" : "@month8", false);
    }

    public void OnClickGet()
    {
        if (pd.remainDaysOfMonth > 0)
        {
            if (!pd.isReceivedToday)
            {
                // The month state is set to GET before sending, so the reply can be handled as a
                // claim.
                ClientManager.Instance.eMonthStae = ClientManager.E_MonthState.GET;
                ClientManager.Instance.SendCommand(pd.googleId, "GETSTONE:month1");
            }
            else
            {
                main.cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_BUY_TODAY"), 1.0f, 0f);
            }
        }
        else { 
            OnClickClose();
            main.OnClickManageShop();
        }
    }

    /// <summary>
    /// Mirrors OnClickGet for the second pass, using its own day count, flag and month2 command.
    /// </summary>
    public void OnClickGet1()
    {
        if (pd.remainDaysOfMonth1 > 0)
        {
            if (!pd.isReceivedToday1)
            {
                ClientManager.Instance.eMonthStae = ClientManager.E_MonthState.GET;
                ClientManager.Instance.SendCommand(pd.googleId, "GETSTONE:month2");
            }
            else
            {
                main.cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_BUY_TODAY"), 1.0f, 0f);
            }
        }
        else
        {
            OnClickClose();
            main.OnClickManageShop();
        }
    }
}

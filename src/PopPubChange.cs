/*
 * Yes/No popup for PopPub: Yes calls cParent.OkChange and closes. No closes only outside the
 * tutorial; during the tutorial it shows a line message instead. Enabling and disabling set the
 * parent main's sub-state.
 */
using UnityEngine;

public class PopPubChange : PopSubBase
{
    public PopPub cParent;

    GameData gd = GameData.GetInstance();

    void OnEnable()
    {
        cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
    }

    void OnDisable()
    {
        cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
    }

    #region check.Button
    public void OnClickYes()
    {
        cParent.OkChange();
        Close();
    }

    public void OnClickNo()
    {
        if (gd.isTutor)
        {
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_CHANGE_SEL_YES"), 1.0f, 0);
        }
        else
        {
            Close();
        }
    }
    #endregion check.Button
}

/*
 * Shows the icon and count of one random box reward. When the shop's autoOk flag is set, it
 * confirms by itself after half a second. Both OnClickOk and AutoOk hide the popup and then call
 * cParent.OkObtainBox. The auto flag lives on cParent, so it carries over between openings; Close
 * and a click on the popup switch it off.
 */
using UnityEngine;

public class PopRandomBoxResult : PopSubBase
{
    public PopShop cParent;

    public UISprite spr_icon;
    public UILabel txt_num;

    public UISprite spr_auto_on;
    public UISprite spr_auto_off;

    public TweenScale tw_contents;

    GameData gd = GameData.GetInstance();

    void OnEnable()
    {
        cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);

        // In auto mode the contents' scale tween is not restarted. Otherwise it is rewound and
        // re-enabled so the contents animate in.
        if( cParent.autoOk )
        {
            spr_auto_off.gameObject.SetActive( false );
            spr_auto_on.gameObject.SetActive( true );

            Invoke( "AutoOk", 0.5f );
        }
        else
        {
            spr_auto_off.gameObject.SetActive( true );
            spr_auto_on.gameObject.SetActive( false );
            
            tw_contents.ResetToBeginning();
            tw_contents.enabled = true;
        }

        spr_auto_on.transform.parent.gameObject.SetActive( true );
    }

    void OnDisable()
    {
        cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
    }

    public void SetData( int num, int type )
    {
		//------------
		//jam_icon			// 1 설탕 유리 옵티코 젤리
		//icon_stone		// 2 다이아몬드
		//anotherstone		// 3 애너님 포천쿠키
		//icon_key_1		// 4 열쇠 눈물 버터빵
		//icon_material_1	// 5 마정석(고급)(강화재료)
		//icon_material_2	// 6 마정석(희귀)(강화재료)
		//icon_material_3	// 7 마정석(전설)(강화재료)
		//brave_stone		// 8 용기의돌

		string[] arrName = new string[ 8 ] { "jam_icon", "icon_stone", "anotherstone", "icon_key_1", "icon_material_1", "icon_material_2", "icon_material_3", "brave_stone" };
		// type is a zero-based index into arrName, so 0 selects "jam_icon" and 7 selects
		// "brave_stone"; any other value throws IndexOutOfRangeException.
		spr_icon.spriteName = arrName[ type ];

        txt_num.text = num.ToString();
    }

    #region Button.action
    /// <summary>
    /// Turns auto confirm off and cancels any pending AutoOk, so OkObtainBox is not called for this
    /// closing.
    /// </summary>
    public override void Close()
    {
        cParent.autoOk = false;

        base.gameObject.SetActive(false);

        if (IsInvoking("AutoOk")) CancelInvoke("AutoOk");
    }

    public void OnClickOk()
    {
        // Ignored while an AutoOk is pending, so a tap within that half second cannot call
        // OkObtainBox a second time.
        if (IsInvoking("AutoOk"))
            return;

        base.gameObject.SetActive(false);

        cParent.OkObtainBox();
    }

    void AutoOk()
    {
        base.gameObject.SetActive(false);

        cParent.OkObtainBox();
    }

    /// <summary>
    /// Flips the shared autoOk flag, swaps the on/off sprites and shows a line message. Switching
    /// it on here does not schedule AutoOk for the popup currently open.
    /// </summary>
    public void OnClickAuto()
    {
        if( cParent.autoOk )
        {
            cParent.autoOk = false;

            spr_auto_off.gameObject.SetActive( true );
            spr_auto_on.gameObject.SetActive( false );

            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_RESET_AUTO_OK"), 1.0f, 0);
        }
        else
        {
            cParent.autoOk = true;

            spr_auto_off.gameObject.SetActive( false );
            spr_auto_on.gameObject.SetActive( true );

            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_SET_AUTO_OK"), 1.0f, 0);
        }
    }

    /// <summary>
    /// Only switches auto mode off; it never turns it on.
    /// </summary>
    public void OnClick()
    {
        if( cParent.autoOk )
        {
            cParent.autoOk = false;

            spr_auto_off.gameObject.SetActive( true );
            spr_auto_on.gameObject.SetActive( false );
        }
    }
    #endregion
}

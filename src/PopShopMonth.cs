/*
 * Shows the monthly shop product at cParent.curSlotIdx. On enable, Make reads its NewShopDB row
 * for the icon, shows the original and current cash prices, the per-day item count and a 30-day
 * total. OnClickBuy hands the row's ProductSKU to Android or iOS billing depending on the
 * platform. In the editor, PLogger's _isPaymentIOS flag chooses which billing path is used.
 */
using UnityEngine;

public class PopShopMonth : PopSubBase
{
	public PopShop cParent;

	public UISprite spr_productIcon;
	public UISprite spr_productIcon2;

	public UILabel lb_costOriginal;
	public UILabel lb_cost;

	public UILabel lb_countInDay;
	public UILabel lb_totalCount;

	GameData gd = GameData.GetInstance();
	PersistData pd = PersistData.GetInstance();

	void OnEnable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
		
		Make();
	}
	
	void OnDisable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);		
	}

	public void Make()
	{
		NewShopDB db = gd.newShopDBList[ (int)cParent.curSlotIdx ];

		//스프라이트 이름
		spr_productIcon2.spriteName = spr_productIcon.spriteName = gd.GetSpriteNameCostIcon109( db.Itemid[ 0 ] );
		
		//코스트 원가 표시
		LangMgr.Instance.SetUILabelFont( lb_costOriginal );
		lb_costOriginal.text = cParent.GetCostForCashOriginal( cParent.curSlotIdx );
		
		//코스트 표시
		LangMgr.Instance.SetUILabelFont( lb_cost );
		lb_cost.text = cParent.GetCostForCash( cParent.curSlotIdx );

		//재화 한달치 금액
		gd.SetStringLanguage( lb_countInDay, string.Format( "{0}{1}", cParent.GetItemCount(cParent.curSlotIdx), gd.ChangeLanguage( "@count3", false ) ) );
        // The total uses 30 days, so 100 per day shows as "3,000".
        lb_totalCount.text = string.Format("{0:n0}", cParent.GetItemCount(cParent.curSlotIdx) * 30);
    }


	#region 월간. 구매버튼

	public void OnClickBuy()
	{
		// Platforms that are neither Android nor iPhone fall into neither branch outside the
		// editor, and the click does nothing.
		if( 	Application.platform == RuntimePlatform.Android ||
				(Application.isEditor && !PLogger.Instance._isPaymentIOS))
		{
			AndroidBilling.Instance.Show(gd.newShopDBList[(int)cParent.curSlotIdx].ProductSKU);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer ||
			(Application.isEditor && PLogger.Instance._isPaymentIOS ))
		{
			iOSBilling.buyItem (gd.newShopDBList[(int)cParent.curSlotIdx].ProductSKU);
		}				
	}
	#endregion

	#region close.Check

	public void OnClickClose()
	{
		Close();
	}
	#endregion close.Check
}

/*
 * Shop slot that on tap advances the "tutor_shop_buy_ok" tutorial step, then passes its slot type
 * to PopShop.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

	public PopShop cPopShop;
	public GameType.E_ShopSlot type;

	void Start () {
	
	}
	
	void Update () {
	
	}

	private void OnClick() {
		cPopShop.main.tutorSystem.ClickEvent ();
		cPopShop.main.tutorSystem.CheckEvent ("tutor_shop_buy_ok", true);
		cPopShop.OnClickSlot (type);
	}
}

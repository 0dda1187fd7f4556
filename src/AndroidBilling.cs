/*
 * Sells a fixed catalogue of products through a Paymentwall web-view widget, then polls the game
 * server for the purchase result. Init fills productDic, and Show depends on it. Show opens the
 * widget on a new GameObject and calls StartCheck, which sends "PURCHASE" through ClientManager
 * every 5 seconds. Polling stops when the CancelCheckPurchase call scheduled 60 seconds after
 * StartCheck runs, or when CloseWebview is called. Pressing Escape destroys the web view and
 * starts a new polling round.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidBilling : MonoBehaviour {

	#region vars
	/// <summary>
	/// Same lookup-or-create singleton as the other managers. Only a newly created object survives
	/// scene loads.
	/// </summary>
	public static AndroidBilling Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (AndroidBilling)FindObjectOfType(typeof(AndroidBilling));
				
				// Tell unity not to destroy this object when loading a new scene!
				if (_instance == null)
				{
					GameObject g = new GameObject();
					g.name = "AndroidBilling";
					_instance = g.AddComponent(typeof(AndroidBilling)) as AndroidBilling;
					DontDestroyOnLoad(g);
				}
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Keyed by SKU ID and filled only by Init.
	/// </summary>
	Dictionary<string, AndroidBilling.Product> productDic = new Dictionary<string, AndroidBilling.Product>();

	/// <summary>
	/// Non-null while a widget is open. Update, CloseWebview and Show share it.
	/// </summary>
	GameObject obj_webview;
	public bool IsPaymentProcessing { get; set; }

	bool isInit;

	#endregion

	#region vars  private
	private static AndroidBilling _instance; 
    PersistData pd = PersistData.GetInstance();
    #endregion

    #region unity api
    public void Init()
	{
		// Besides skipping repeat work, the guard keeps Dictionary.Add from throwing on the
		// duplicate keys a second run would add.
		if(isInit) return;

		isInit = true;

		Product p = null;
		p = new Product(){ Price = 7f , CurrencyCode = "CNY" , Name = "魔法石1" , Type = "fixed" };
		productDic.Add("item_stone_1", p);

		p = new Product(){ Price = 36f , CurrencyCode = "CNY" , Name = "魔法石2" , Type = "fixed" };
		productDic.Add("item_stone_2", p);

		p = new Product(){ Price = 73f , CurrencyCode = "CNY" , Name = "魔法石包" , Type = "fixed" };
		productDic.Add("item_stone_3", p);

		p = new Product(){ Price = 219f , CurrencyCode = "CNY" , Name = "魔法石罐" , Type = "fixed" };
		productDic.Add("item_stone_4", p);

		p = new Product(){ Price = 58f , CurrencyCode = "CNY" , Name = "异界之石（小）" , Type = "fixed" };
		productDic.Add("item_awstone_1", p);

		p = new Product(){ Price = 117f , CurrencyCode = "CNY" , Name = "异界之石（中）" , Type = "fixed" };
		productDic.Add("item_awstone_2", p);

		p = new Product(){ Price = 350f , CurrencyCode = "CNY" , Name = "异界之石（大）" , Type = "fixed" };
		productDic.Add("item_awstone_3", p);

		p = new Product(){ Price = 58f , CurrencyCode = "CNY" , Name = "魔法石包月" , Type = "fixed" };
		productDic.Add("item_stone_month", p);

		p = new Product(){ Price = 95f , CurrencyCode = "CNY" , Name = "异界之石包月" , Type = "fixed" };
		productDic.Add("item_awstone_month", p);

	}

	/// <summary>
	/// GetKey is true on every frame the key is held. The null check limits the work to the first
	/// such frame after a view opens. Unlike CloseWebview, this path starts a fresh polling round
	/// instead of cancelling.
	/// </summary>
	void Update()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			if(obj_webview != null) 
			{
				Destroy(obj_webview);
				obj_webview = null;

				StartCheck();
			}
		}
	}
	#endregion

	/// <summary>
	/// Cancels polling only if a view was actually open.
	/// </summary>
	public void CloseWebview()
	{
		if(obj_webview != null)
		{
			Destroy(obj_webview);
			obj_webview = null;

			CancelCheckPurchase();

			PLogger.Log("Webview를 닫았습니다.");
		}
	}

	/// <summary>
	/// Builds a one-product Paymentwall widget for skuId, with pd.googleId as the user ID, then
	/// starts polling.
	/// </summary>
	public void Show(string skuId)
	{
		obj_webview = new GameObject();

		//set api type
		Paymentwall.PWBase.SetApiType( Paymentwall.PWBase.API_GOODS );

		//set appkey and securekey
		Paymentwall.PWBase.SetAppKey( "YOUR_PAYMENTWALL_APP_KEY" );
		Paymentwall.PWBase.SetSecretKey( "YOUR_PAYMENTWALL_SECRET_KEY" );

		//create variables for dynamic cases
		List<Paymentwall.PWProduct> products = new List<Paymentwall.PWProduct>();
		
		//only success_url is required when URL widget used or finish_url when VC widget used
		Dictionary<string, string> extraInfo = new Dictionary<string, string>{ {"success_url", "about:blank"} };

		// Throws KeyNotFoundException for an SKU that Init did not add, including every SKU when
		// Init has not run.
		Product product = productDic[skuId];
		Paymentwall.PWProduct pwProduct = new Paymentwall.PWProduct(skuId, product.Price, product.CurrencyCode, product.Name, product.Type, 0, (string)null, false, (Paymentwall.PWProduct)null);
		products.Add( pwProduct );
		
		//init new widget with product id, widget type, products, extra info
		Paymentwall.PWWidget widget = new Paymentwall.PWWidget(
			//uid
			pd.googleId,
			//widget
			"pw_1",
			//products (array or one product, null)
			products, 
			//extra info (optional)
			extraInfo
			);
		
		Paymentwall.PWUnityWidget unityWidget = new Paymentwall.PWUnityWidget(widget);

		// The coroutine renders the widget onto obj_webview. Show returns right away and does not
		// wait for payment.
		StartCoroutine( unityWidget.callWidgetWebView( obj_webview , null) );

		StartCheck();
	}

	/// <summary>
	/// Polls at 5, 10, 15… seconds until the cancel queued for the 60-second mark.
	/// </summary>
	public void StartCheck()
	{
		InvokeRepeating("CheckPurchase", 5f, 5f);
		Invoke("CancelCheckPurchase", 60f);
	}

	public void CheckPurchase()
	{
		ClientManager.Instance.SendCommand(pd.googleId, "PURCHASE");
	}

	/// <summary>
	/// Stops only the repeating poll. A pending 60-second cancel from StartCheck stays queued.
	/// </summary>
	public void CancelCheckPurchase()
	{
		if(IsInvoking("CheckPurchase"))
		{
			CancelInvoke("CheckPurchase");
		}
	}

	/// <summary>
	/// A catalogue entry whose fields are passed directly into PWProduct in Show.
	/// </summary>
	public class Product
	{
		public float Price { get; set; }
		public string CurrencyCode { get; set; }
		public string Name { get; set; }
		
		public string Type { get; set; }
	}
}

// Stand-in for the Paymentwall Unity SDK (not Paymentwall's code): PWBase, PWProduct, PWWidget, PWUnityWidget.
// Nothing is sent anywhere and no web view opens: the widget logs and ends, so nothing is ever paid through it.
// API_MODE and CC_TYPE are the game's own copies in src/Paymentwall.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Paymentwall
{
	public class PWBase
	{
		public const int API_GOODS = 2;

		// Settings for requests that are never made; the game's placeholder keys go nowhere.
		public static void SetApiType(int value) { }
		public static void SetAppKey(string value) { }
		public static void SetSecretKey(string value) { }
	}

	public class PWProduct
	{
		readonly string productId;

		public PWProduct(string productId, float amount, string currencyCode, string name, string productType, int periodLength, string periodType, bool recurring, PWProduct trialProduct)
		{
			this.productId = productId;
		}

		public override string ToString() { return productId; }
	}

	public class PWWidget
	{
		internal readonly string userId;
		internal readonly string widgetCode;
		internal readonly List<PWProduct> products;

		public PWWidget(string userId, string widgetCode, List<PWProduct> products, Dictionary<string, string> extraParams)
		{
			this.userId = userId;
			this.widgetCode = widgetCode;
			this.products = products ?? new List<PWProduct>();
		}
	}

	public class PWUnityWidget
	{
		readonly PWWidget widget;

		public PWUnityWidget(PWWidget widget) { this.widget = widget; }

		public IEnumerator callWidgetWebView(GameObject gameObject, Canvas canvas)
		{
			Debug.Log("Paymentwall stand-in: widget " + widget.widgetCode + " for user " + widget.userId + " (" + string.Join(", ", widget.products) + ") opens nothing; nothing is paid.");
			yield return null;
		}
	}
}

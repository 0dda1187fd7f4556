// Stand-in for Stan's Assets' IOS Native StoreKit (not Stan's Assets' code): PaymentManager, Product, PurchaseResult,
// PurchaseState, RestoreResult, VerificationResponse. The store loads every added product id; a purchase reports
// Failed on the next frame unless a test approved that product first with PaymentManager.StandInApproveNext.
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;
using UnityStandIn;

namespace SA.IOSNative.StoreKit
{
	public enum PurchaseState { Purchased, Restored, Deferred, Failed }

	public class Product
	{
		public string Id { get; internal set; }
		public bool IsAvailable { get; internal set; }
	}

	public class PurchaseResult : Result
	{
		public string ProductIdentifier { get; private set; }
		public string TransactionIdentifier { get; private set; }
		public PurchaseState State { get; private set; }

		internal PurchaseResult(string productId, string transactionId) : base()
		{
			ProductIdentifier = productId;
			TransactionIdentifier = transactionId;
			State = PurchaseState.Purchased;
		}

		internal PurchaseResult(string productId, Error error) : base(error)
		{
			ProductIdentifier = productId;
			TransactionIdentifier = "";
			State = PurchaseState.Failed;
		}
	}

	public class RestoreResult : Result
	{
	}

	public class VerificationResponse
	{
		public int Status { get; internal set; }
		public string OriginalJSON { get; internal set; }
	}

	public class PaymentManager : Singleton<PaymentManager>
	{
		/// <summary>
		/// Nothing in this class ever raises OnVerificationComplete or OnRestoreComplete. In the
		/// real IOS Native PaymentManager, these fire after a receipt verification request and
		/// after a restore request.
		/// </summary>
		public static event Action<VerificationResponse> OnVerificationComplete;
		public static event Action<Result> OnStoreKitInitComplete;
		public static event Action<PurchaseResult> OnTransactionComplete;
		public static event Action<RestoreResult> OnRestoreComplete;

		static readonly List<string> approved = new List<string>();
		static int transactions;

		public List<Product> Products = new List<Product>();

		static PaymentManager()
		{
			Engine.Resetting += () => approved.Clear();
		}

		// Test-only switch: the next BuyProduct(productId) succeeds once. Nothing else ever makes a purchase succeed.
		public static void StandInApproveNext(string productId) { approved.Add(productId); }

		public void AddProductId(string productId)
		{
			if (Products.Find(p => p.Id == productId) == null) Products.Add(new Product { Id = productId });
		}

		public void LoadStore(bool forceLoad)
		{
			StartCoroutine(NextFrame(() => {
				foreach (Product p in Products) p.IsAvailable = true;
				if (OnStoreKitInitComplete != null) OnStoreKitInitComplete(new Result());
			}));
		}

		public void BuyProduct(string productId)
		{
			PurchaseResult result;
			// Each approval is used up by one purchase of that id. The transaction id is a running
			// local counter rather than an App Store id. A failed purchase also arrives a frame
			// later.
			if (approved.Remove(productId)) result = new PurchaseResult(productId, "standin-" + (++transactions));
			else result = new PurchaseResult(productId, new Error(1, "Stand-in store: the purchase was not approved"));
			StartCoroutine(NextFrame(() => {
				if (OnTransactionComplete != null) OnTransactionComplete(result);
			}));
		}

		static IEnumerator NextFrame(Action action)
		{
			yield return null;
			action();
		}
	}
}

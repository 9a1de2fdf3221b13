// Store stand-in (namespace Soomla.Store): a billing service is not reached. It answers unpaid: a
// purchase never goes through and a restore finds nothing. Only a test's own call to
// StoreInventory.RecordPurchaseForTest records a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion ();
		VirtualCurrency[] GetCurrencies ();
		VirtualGood[] GetGoods ();
		VirtualCurrencyPack[] GetCurrencyPacks ();
		VirtualCategory[] GetCategories ();
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory (string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public class PurchaseWithMarket
	{
		public string ProductId;
		public double Price;

		public PurchaseWithMarket (string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public class PurchasableVirtualItem
	{
		public string Name, Description, ID;
		public PurchaseWithMarket PurchaseType;

		public PurchasableVirtualItem (string name, string description, string itemId, PurchaseWithMarket purchaseType)
		{
			Name = name;
			Description = description;
			ID = itemId;
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood (string name, string description, string itemId, PurchaseWithMarket purchaseType) : base (name, description, itemId, purchaseType)
		{
		}
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG (string name, string description, string itemId, PurchaseWithMarket purchaseType) : base (name, description, itemId, purchaseType)
		{
		}
	}

	public class VirtualCurrency
	{
	}

	public class VirtualCurrencyPack
	{
	}

	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

		internal static void Initialized ()
		{
			if (OnSoomlaStoreInitialized != null)
				OnSoomlaStoreInitialized ();
		}

		internal static void Purchased (PurchasableVirtualItem item)
		{
			if (OnItemPurchased != null)
				OnItemPurchased (item, string.Empty);
		}
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize (IStoreAssets storeAssets)
		{
			assets = storeAssets;
			Engine.Log ("store initialized");
			StoreEvents.Initialized ();
		}

		/// <summary>
		/// This stub only logs, where Soomla asks the billing service to restore earlier purchases;
		/// no event is raised and no balance changes.
		/// </summary>
		public static void RestoreTransactions ()
		{
			Engine.Log ("store restore: no purchases found");
		}
	}

	public static class StoreInventory
	{
		private static readonly Dictionary<string, int> balances = new Dictionary<string, int> ();

		/// <summary>
		/// This stub only logs, where Soomla starts a purchase through the platform's billing
		/// service; no balance changes and no OnItemPurchased follows.
		/// </summary>
		public static void BuyItem (string itemId)
		{
			Engine.Log ("store purchase of " + itemId + ": not paid");
		}

		public static int GetItemBalance (string itemId)
		{
			return balances.TryGetValue (itemId, out int balance) ? balance : 0;
		}

		public static void TakeItem (string itemId, int amount)
		{
			balances [itemId] = Math.Max (0, GetItemBalance (itemId) - amount);
		}

		/// <summary>
		/// Tests only: a purchase as the store would report it.
		/// </summary>
		public static void RecordPurchaseForTest (string itemId)
		{
			balances [itemId] = GetItemBalance (itemId) + 1;
			foreach (VirtualGood good in SoomlaStore.assets.GetGoods ())
			{
				if (good.ID == itemId)
					StoreEvents.Purchased (good);
			}
		}
	}
}

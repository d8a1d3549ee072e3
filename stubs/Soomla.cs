// Stand-in for the Soomla store plugin (namespaces Soomla, Soomla.Store): the item types that StoreAssets
// declares, SoomlaStore, StoreInventory (balances kept in PlayerPrefs) and StoreEvents. Buying a pack
// sold for real money goes to a billing stand-in that answers unpaid; only a test's own call to
// Billing.PayNext makes the next answer paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;
		public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
	}

	public class VirtualItem
	{
		public string Name, Description, ItemId;
		public VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
		public override string ToString() => ItemId;
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory { }

	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action OnBillingNotSupported;

		internal static void Reset()
		{
			OnSoomlaStoreInitialized = null; OnItemPurchaseStarted = null; OnItemPurchased = null;
			OnMarketPurchase = null; OnMarketPurchaseCancelled = null; OnBillingNotSupported = null;
		}

		internal static void Initialized() => OnSoomlaStoreInitialized?.Invoke();
		internal static void Started(PurchasableVirtualItem i) => OnItemPurchaseStarted?.Invoke(i);
		internal static void Cancelled(PurchasableVirtualItem i) => OnMarketPurchaseCancelled?.Invoke(i);

		internal static void Paid(PurchasableVirtualItem i)
		{
			OnMarketPurchase?.Invoke(i, "", new Dictionary<string, string>());
			OnItemPurchased?.Invoke(i, "");
		}
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			Debug.Log("Store: initialized, assets version " + storeAssets.GetVersion());
			StoreEvents.Initialized();
		}

		public static void StartIabServiceInBg() => Debug.Log("Store: billing service started");
	}

	/// <summary>The billing stand-in: answers unpaid unless a test's own call asked for one paid answer.</summary>
	public static class Billing
	{
		internal static bool payNext;
		public static void PayNext() => payNext = true;
	}

	public static class StoreInventory
	{
		static string Key(string itemId) => "soomla.balance." + itemId;

		public static int GetItemBalance(string itemId) => PlayerPrefs.GetInt(Key(itemId));
		/// <summary>
		/// This stub changes the balance in PlayerPrefs and raises no event, while Soomla's
		/// GiveItem raises a balance-changed event such as OnCurrencyBalanceChanged.
		/// </summary>
		public static void GiveItem(string itemId, int amount) => PlayerPrefs.SetInt(Key(itemId), GetItemBalance(itemId) + amount);
		public static void TakeItem(string itemId, int amount) => PlayerPrefs.SetInt(Key(itemId), GetItemBalance(itemId) - amount);

		public static void BuyItem(string itemId)
		{
			// This stub searches only currency packs, and an unknown id throws
			// InvalidOperationException from First; Soomla's BuyItem takes any purchasable item
			// and throws VirtualItemNotFoundException for an unknown id.
			VirtualCurrencyPack pack = SoomlaStore.assets.GetCurrencyPacks().First(p => p.ItemId == itemId);
			StoreEvents.Started(pack);
			bool paid = Billing.payNext;
			Billing.payNext = false;
			Debug.Log("Billing: " + ((PurchaseWithMarket)pack.PurchaseType).ProductId + " " + (paid ? "paid" : "not paid"));
			if (!paid) { StoreEvents.Cancelled(pack); return; }
			GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
			StoreEvents.Paid(pack);
		}
	}
}

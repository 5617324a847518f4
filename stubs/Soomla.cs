// Stand-in for the Soomla.Store billing plug-in. It answers unpaid, a second after it is asked, as
// a market dialog would: a purchase ends in OnMarketPurchaseCancelled and the balance stays 0;
// restoring finds nothing (OnRestoreTransactionsFinished(false)). Only a test's own call to
// StoreInventory.GiveItem gives an item.
using System;
using System.Collections.Generic;
using System.Linq;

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

	public abstract class VirtualItem
	{
		public string Name, Description, ItemId;
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}
	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class VirtualCategory
	{
		public string Name;
	}

	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<int> OnUnexpectedStoreError;
		static void ResetStatics() { OnSoomlaStoreInitialized = null; OnItemPurchased = null; OnRestoreTransactionsFinished = null; OnMarketPurchaseCancelled = null; OnUnexpectedStoreError = null; }
		internal static void Initialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
		internal static void Cancelled(PurchasableVirtualItem item) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item); }
		internal static void Restored(bool success) { if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success); }
		internal static void Error(int code) { if (OnUnexpectedStoreError != null) OnUnexpectedStoreError(code); }
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;
		public static bool Initialized { get; private set; }
		static void ResetStatics() { assets = null; Initialized = false; }
		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			Initialized = true;
			StoreEvents.Initialized();
		}
		public static void RestoreTransactions() { UnityEngine.Player.After(1, () => StoreEvents.Restored(false)); }
	}

	public static class StoreInventory
	{
		static Dictionary<string, int> balances = new Dictionary<string, int>();
		static void ResetStatics() { balances.Clear(); }
		public static int GetItemBalance(string itemId) { int b; return balances.TryGetValue(itemId, out b) ? b : 0; }
		public static void GiveItem(string itemId, int amount) { balances[itemId] = GetItemBalance(itemId) + amount; }
		public static void BuyItem(string itemId)
		{
			// Only goods are searched, so a currency pack's id raises OnUnexpectedStoreError(0)
			// after a second in this stub, whereas Soomla's BuyItem also buys currency packs.
			VirtualGood item = SoomlaStore.assets == null ? null : SoomlaStore.assets.GetGoods().FirstOrDefault(g => g.ItemId == itemId);
			UnityEngine.Player.Log("Store: buy " + itemId);
			UnityEngine.Player.After(1, () => { if (item == null) StoreEvents.Error(0); else StoreEvents.Cancelled(item); });
		}
	}
}

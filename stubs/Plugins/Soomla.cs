// Stand-in for the Soomla store plugin (Soomla.Store): billing answers unpaid, every purchase fails.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public class PurchasableVirtualItem
	{
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
	}

	public static class SoomlaStore
	{
		public static void StartIabServiceInBg()
		{
		}

		public static void StopIabServiceInBg()
		{
		}

		// Nothing was ever paid, so nothing comes back
		public static void RestoreTransactions()
		{
		}
	}

	public static class StoreInventory
	{
		private static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			int balance;
			balances.TryGetValue(itemId, out balance);
			return balance;
		}

		// No payment is ever made: the purchase is cancelled
		public static void BuyItem(string itemId)
		{
			StoreEvents.OnMarketPurchaseCancelled(new PurchasableVirtualItem());
		}

		// Only a test calls this: the item's balance, as if paid for (a positive balance reports the purchase)
		public static void TestSetBalance(string itemId, int balance)
		{
			balances[itemId] = balance;
			if (balance > 0)
			{
				StoreEvents.OnMarketPurchase(new PurchasableVirtualItem(), string.Empty, new Dictionary<string, string>());
			}
		}
	}
}

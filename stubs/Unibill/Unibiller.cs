// Stand-in for Unibill, the in-app billing plugin (Unibiller and its item, state and event types).
// No store is reached: items come from the shipped inventory file "unibillInventory" in Resources
// (one item id per line; blank lines and lines starting with '#' are skipped; an item's name is its
// id), and every item answers unpaid: GetPurchaseCount is 0 and initiatePurchase fails, unless a
// test's own call to SetPurchaseCountForTest has recorded a purchase.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	internal PurchasableItem(string id) { Id = id; }
	public string Id { get; private set; }
	public string name { get { return Id; } }
	public override string ToString() { return Id; }
}

public class PurchaseEvent
{
	internal PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseFailed;
	// Raised by no call here (no store to cancel, refund, restore or download); kept for the app's subscriptions.
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem, DirectoryInfo> onDownloadCompletedEvent;
	public static event Action<PurchasableItem, string> onDownloadCompletedEventString;
	public static event Action<PurchasableItem, string> onDownloadFailedEvent;
	public static event Action<PurchasableItem, int> onDownloadProgressedEvent;

	static PurchasableItem[] items;
	static readonly Dictionary<string, int> testPurchases = new Dictionary<string, int>();

	/// <summary>The inventory's items; empty until Initialise has read it.</summary>
	public static PurchasableItem[] AllPurchasableItems { get { return items ?? new PurchasableItem[0]; } }

	/// <summary>Reads the inventory and raises onBillerReady: SUCCESS, or CRITICAL_ERROR when there is no
	/// inventory file. Every call does so again (the app initialises on each visit to its menu).</summary>
	public static void Initialise()
	{
		TextAsset inventory = Resources.Load("unibillInventory", typeof(TextAsset)) as TextAsset;
		if (inventory == null)
		{
			Debug.LogError("Unibill: no unibillInventory in Resources");
			if (onBillerReady != null) onBillerReady(UnibillState.CRITICAL_ERROR);
			return;
		}
		items = inventory.text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
			.Distinct().Select(id => new PurchasableItem(id)).ToArray();
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>0 for every item, unless a test has recorded a purchase of it.</summary>
	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		lock (testPurchases) return item != null && testPurchases.TryGetValue(item.Id, out count) ? count : 0;
	}

	/// <summary>Fails (onPurchaseFailed) unless a test has recorded a purchase of the item; then it completes
	/// (onPurchaseComplete, onPurchaseCompleteEvent). The count is left as it is.</summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (GetPurchaseCount(item) <= 0)
		{
			if (onPurchaseFailed != null) onPurchaseFailed(item);
			return;
		}
		if (onPurchaseComplete != null) onPurchaseComplete(item);
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, "test purchase of " + item.Id));
	}

	/// <summary>FOR TESTS ONLY (internal, visible to the test assembly alone): records that the item with
	/// this id has been bought count times (0 makes it unpaid again). Outside a test's own call every item
	/// stays unpaid.</summary>
	internal static void SetPurchaseCountForTest(string itemId, int count)
	{
		lock (testPurchases) testPurchases[itemId] = count;
	}
}

// Stand-in for the Unibill in-app purchase plug-in: initialises, hands out the items asked for, and answers every purchase as failed (not paid).
using System;
using System.Collections.Generic;

namespace Unibill
{
    public enum UnibillState
    {
        SUCCESS
    }

    public class PurchasableItem
    {
        public PurchasableItem(string id)
        {
            Id = id;
            // Always empty here; Unibill fills it with the store's localized price.
            localizedPriceString = string.Empty;
        }

        public string Id { get; private set; }

        public string localizedPriceString { get; private set; }
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }

        public string Receipt { get; private set; }
    }

    public class PurchaseFailedEvent
    {
    }

    public static class Unibiller
    {
        private static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();

        public static event Action<UnibillState> onBillerReady;
        public static event Action<bool> onTransactionsRestored;
        public static event Action<PurchaseFailedEvent> onPurchaseFailed;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
        public static event Action<PurchasableItem> onPurchaseDeferred;
        public static event Action<PurchasableItem> onPurchaseComplete;

        public static void Initialise()
        {
            if (onBillerReady != null)
                onBillerReady(UnibillState.SUCCESS);
        }

        public static PurchasableItem GetPurchasableItemById(string id)
        {
            PurchasableItem item;
            if (!items.TryGetValue(id, out item))
                items[id] = item = new PurchasableItem(id);
            return item;
        }

        // No store here: every purchase is cancelled.
        public static void initiatePurchase(string id)
        {
            GetPurchasableItemById(id);
            if (onPurchaseFailed != null)
                onPurchaseFailed(new PurchaseFailedEvent());
        }
    }
}

namespace Unibill.Impl
{
    public static class MiniJSON
    {
        public static object jsonDecode(string json)
        {
            return global::MiniJSON.Json.Deserialize(json);
        }
    }
}

// Stands in for the app-store billing service: it answers unpaid; only a test's own call makes it pay or loads store prices.
using System;
using System.Collections.Generic;

namespace zaltanix.inapp
{
    public class NativeInApp
    {
        public string sku;
        public string price;
        public float priceValue;
        public string currencySymbol;
    }

    public class NativeInAppSystem
    {
        private bool _paid;

        public bool areNativeInAppsLoaded { get; private set; }
        public Dictionary<string, NativeInApp> nativeInApps { get; } = new Dictionary<string, NativeInApp>();

        public void Purchase(string sku, Action onPaid, Action onFailed)
        {
            if (_paid) onPaid?.Invoke();
            else onFailed?.Invoke();
        }

        public void PayPurchasesForTest(bool paid)
        {
            _paid = paid;
        }

        public void LoadNativeInAppsForTest(params NativeInApp[] inApps)
        {
            foreach (var i in inApps)
            {
                nativeInApps[i.sku] = i;
            }
            areNativeInAppsLoaded = true;
        }
    }
}

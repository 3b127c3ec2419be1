/*
 * Buys a sale. It looks up the player's sale, maps its in_app id to a store SKU through the static
 * model, and has the native in-app system charge for it. Only after the store reports payment does
 * it send CallPurchaseSale with the sale id and SKU to the server. A store failure and a server
 * failure both end in the same onFail.
 */
using System;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using zaltanix.coreserver.calls;
using zaltanix.inapp;
using Zenject;

namespace zaltanix.killshow
{
    public class SalesSystem : ISalesSystem
    {
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;
        [Inject] private NativeInAppSystem _nativeInAppSystem;
        [Inject] private CallFactory _callFactory;

        public void Purchase(string saleId, Action<CallPurchaseSale> onSuccess, Action onFail)
        {
            SaleDynamicModel sale = _gameDynamicModel.GetSale(saleId);
            // GetInApp returns null for an in_app id missing from the catalog, and reading sku
            // from it then throws NullReferenceException.
            string sku = _gameStaticModel.GetInApp(sale.in_app).sku;

            _nativeInAppSystem.Purchase(sku, delegate
            {
                var call = _callFactory.Create<CallPurchaseSale>();
                call.saleId = saleId;
                call.sku = sku;
                // onSuccess receives the call object itself, and the ok and fail arguments are
                // ignored, so callers read any results from the call.
                call.Call(ok => onSuccess(call), fail => onFail());
            }, onFail);
        }
    }
}

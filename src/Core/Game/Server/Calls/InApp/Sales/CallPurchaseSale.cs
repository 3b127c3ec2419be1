/*
 * Server call that sends a sale id and sku; the engine fills prizes from the response.
 */
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    public class CallPurchaseSale : CallBase
    {
        public string saleId;
        public string sku;
        public GachaPrizesModel[] prizes;
    }
}

/*
 * Claim request by message id; the reply fills prizes.
 */
using zaltanix.coreserver.calls.gachas;

namespace zaltanix.coreserver.calls.inbox
{
    public class CallClaimInBoxMessage : CallBase
    {
        public string id;
        public GachaPrizesModel[] prizes;
    }
}

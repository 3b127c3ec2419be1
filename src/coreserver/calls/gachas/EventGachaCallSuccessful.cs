/*
 * Bus event carrying the prize array from a successful gacha call. It stores the array reference
 * without copying it.
 */
using Zaltanix.Messaging;

namespace zaltanix.coreserver.calls.gachas
{
    public class EventGachaCallSuccessful : IMessageBusEvent
    {
        public GachaPrizesModel[] prizes;

        public EventGachaCallSuccessful(GachaPrizesModel[] prizes)
        {
            this.prizes = prizes;
        }
    }
}

/*
 * Message bus events: an upgrade notification with a scope type and an optional list of ids, and a
 * flash sale notification that carries no data.
 */
using System.Collections.Generic;
using Zaltanix.Messaging;

namespace zaltanix.killshow
{
    public class EventUpgradeArsenalNumber : IMessageBusEvent
    {
        public enum TYPE_UPGRADE
        {
            ALL_ARSENAL,
            ALL_CHARACTER,
            LIST_ARSENAL,
            LIST_CHARACTER,
            ALL
        }

        public TYPE_UPGRADE type;
        public List<string> upgradeIds;
    }

    public class EventNewIncrementalFlashSaleNumber : IMessageBusEvent
    {
    }
}

/*
 * Inbox data deserialized from JSON: a message carrying arena ids and elo values before and after
 * a change, and a container that keys messages by id. CoreInBoxSystem removes an entry once it is
 * claimed.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class Message
    {
        public string id;
        public string type;
        public string gacha;
        public string previous_arena;
        public int previous_elo;
        public string next_arena;
        public int next_elo;
    }

    public class InBoxModel
    {
        public Dictionary<string, Message> messages = new Dictionary<string, Message>();
    }
}

/*
 * Data models for friend lists. Friend is filled from JSON, and both list models keep friends in a
 * string-keyed dictionary next to a count held in a UniRx ReactiveProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Events;
using UniRx;

namespace zaltanix.coreserver.friends
{
    public class Friend
    {
        /// <summary>
        /// These fields are readonly, but they still get values on deserialization because
        /// Newtonsoft sets fields marked [JsonProperty].
        /// </summary>
        [JsonProperty] public readonly string Nick;

        [JsonProperty] public readonly string Avatar;

        [JsonProperty] public readonly int Level;
        [JsonProperty] public readonly int LastConnection;
        [JsonProperty] public readonly bool todayGifted;
        [JsonProperty] public readonly int elo;
    }

    public class FriendModel
    {
        public int last_refresh;
        /// <summary>
        /// friendsCount is stored here, not computed from friends, so it only changes when set.
        /// Each new value is pushed to the property's subscribers.
        /// </summary>
        private readonly ReactiveProperty<int> count = new ReactiveProperty<int>();
        
        public Dictionary<string, Friend> friends = new Dictionary<string, Friend>();
        public int friendsCount
        {
            get => count.Value;
            set => count.Value = value;
        }
        

        /// <summary>
        /// Uses the nick as the dictionary key and returns null when it is absent. A null nick
        /// makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public Friend GetFriendByNick(string nick)
        {
            Friend friend = null;
            this.friends.TryGetValue(nick, out friend);
            return friend;
        }
    }

    /// <summary>
    /// Same shape as FriendModel, without the lookup helper.
    /// </summary>
    public class SuggestedFriendsModel
    {
        public int last_refresh;
        private readonly ReactiveProperty<int> count = new ReactiveProperty<int>();
        
        public Dictionary<string, Friend> friends = new Dictionary<string, Friend>();
        public int friendsCount
        {
            get => count.Value;
            set => count.Value = value;
        }
    }
}

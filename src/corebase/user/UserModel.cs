/*
 * Player state. funnel defaults to -1, finishBoosterTime notifies subscribers when it changes, and
 * resources maps ids to amounts.
 */
using System.Collections.Generic;
using UniRx;

namespace zaltanix.corebase.user
{
    public class UserModel
    {
        public int funnel = -1;
        public ReactiveProperty<int> finishBoosterTime = new ReactiveProperty<int>();
        public Dictionary<string, int> resources = new Dictionary<string, int>();
    }
}

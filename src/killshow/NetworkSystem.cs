/*
 * Keeps NoAttackTimeLine instances by string id so other code can create one, look it up, and
 * remove it by the instance it holds.
 */
using System.Collections.Generic;
using NoAttackTimeLine = zaltanix.killshow.NetTimeLine<zaltanix.killshow.NetDataNoAttackEntity, zaltanix.killshow.NetDataNoAttackEntityCalculator>;

namespace zaltanix.killshow
{
    public class NetworkSystem
    {
        private Dictionary<string, NoAttackTimeLine> _noAttackInterpolations = new Dictionary<string, NoAttackTimeLine>();

        public NoAttackTimeLine CreateNoAttackInterpolation(string id)
        {
            var timeLine = new NoAttackTimeLine();
            // The indexer replaces any timeline already stored under this id, so the older one
            // drops out of the registry.
            _noAttackInterpolations[id] = timeLine;
            return timeLine;
        }

        /// <summary>
        /// Removes by reference through a linear scan. A timeline that is not registered is
        /// ignored, and if the same instance sits under several ids only the first one found is
        /// removed.
        /// </summary>
        public void RemoveNoAttackInterpolation(NoAttackTimeLine timeLine)
        {
            foreach (KeyValuePair<string, NoAttackTimeLine> pair in _noAttackInterpolations)
            {
                if (pair.Value == timeLine)
                {
                    _noAttackInterpolations.Remove(pair.Key);
                    // Returning right after Remove is required, because continuing to enumerate a
                    // dictionary that has just changed throws InvalidOperationException.
                    return;
                }
            }
        }

        public NoAttackTimeLine GetNoAttackInterpolation(string id)
        {
            NoAttackTimeLine timeLine;
            // TryGetValue leaves timeLine null when the id is unknown, so callers get null rather
            // than an exception.
            _noAttackInterpolations.TryGetValue(id, out timeLine);
            return timeLine;
        }
    }
}

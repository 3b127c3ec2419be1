/*
 * Pairs a chest's player state with its template and computes when opening will finish.
 */
using System;
using zaltanix.corebase;

namespace zaltanix.chests
{
    public class ChestModel
    {
        public ChestDynamicModel data;
        public ChestStaticModel template;

        public ChestModel(ChestDynamicModel data, ChestStaticModel template)
        {
            this.data = data;
            this.template = template;
        }

        public static DateTime GetFinishOpenTime(ChestDynamicModel data, ChestStaticModel template,
            DateTime finishBoosterTime, DateTime serverTime)
        {
            // A chest that is not yet opening is timed from the given server time.
            DateTime start = data.isOpening ? data.startOpenTime : serverTime;
            int timeInSeconds = template.time_to_open;
            if (finishBoosterTime > serverTime)
            {
                // An active booster halves the time, and the cast truncates it: time_to_open 3601
                // with finishBoosterTime after serverTime gives 1800 seconds.
                timeInSeconds = (int) (timeInSeconds * 0.5f);
            }

            return start.AddSeconds(timeInSeconds);
        }
    }
}

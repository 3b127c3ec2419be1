/*
 * Picks the current or next season by comparing each season's end time with the server timestamp
 * in Unix seconds.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using zaltanix.coreserver.controllers;
using zaltanix.killshow;
using Zenject;

namespace Zaltanix.Core.Game.Base.System
{
    public class SeasonSystem
    {
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private ServerTimeController _serverTime;

        public Season GetFirstNotFinishedSeason()
        {
            int timestamp = _serverTime.GetServerTimestamp();
            // Returns the first season in list order whose end_time is strictly later, or null if
            // none; start_time is not checked. With timestamp 1000 and end times 900, 1500, 2000,
            // the 1500 season wins.
            return _gameStaticModel.seasons.Find(season => season.end_time > timestamp);
        }
    }
}

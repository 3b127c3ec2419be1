/*
 * Season record; SeasonSystem compares end_time against a timestamp in Unix seconds.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class Season
    {
        public string id;
        public int start_time;
        public int end_time;
    }
}

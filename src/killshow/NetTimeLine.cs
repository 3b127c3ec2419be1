/*
 * Growing list of snapshots: GetNextData appends a new TData, which the new() constraint allows,
 * and returns it for the caller to fill.
 */
using System.Collections.Generic;

namespace zaltanix.killshow
{
    public class NetTimeLine<TData, TCalculator> where TData : new()
    {
        public readonly List<TData> datas = new List<TData>();

        public TData GetNextData()
        {
            var data = new TData();
            datas.Add(data);
            return data;
        }
    }
}

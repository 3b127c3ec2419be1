/*
 * Wraps the local player's flash-sale state (a show flag and start and end timestamps) in a model
 * that turns the end timestamp into a DateTime. The warehouse finds that state by numeric id in
 * the GameDynamicModel injected under the "localplayer" id.
 */
using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zenject;

namespace zaltanix.killshow
{
    public class IncrementalFlashSaleDynamicModel
    {
        public bool show;
        public int startTime;
        public int endTime;
    }

    public class IncrementalFlashSaleModel
    {
        public readonly IncrementalFlashSaleDynamicModel dynamicModel;

        public IncrementalFlashSaleModel(IncrementalFlashSaleDynamicModel dynamicModel)
        {
            this.dynamicModel = dynamicModel;
        }

        public DateTime GetEndDate()
        {
            return dynamicModel.endTime.ToDate();
        }
    }

    public class IncrementalFlashSalesWarehouse
    {
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;

        public IncrementalFlashSaleModel Find(string id)
        {
            // The string id must be a decimal integer: int.Parse throws FormatException on text
            // such as "abc" and ArgumentNullException on null.
            IncrementalFlashSaleDynamicModel dynamicModel = _gameDynamicModel.GetIncrementalFlashSale(int.Parse(id));
            // Returns null when the player has no such sale, and otherwise a new wrapper on every
            // call, with nothing cached.
            return dynamicModel == null ? null : new IncrementalFlashSaleModel(dynamicModel);
        }
    }
}

/*
 * Fetches incremental flash sales. Once the response fills the list, OnResponse stores it in the
 * local player's dynamic model.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.killshow;
using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallIncrementalFlashSalesRefresh : CallBase
    {
        [Inject(Id = "localplayer")] [JsonIgnore] private GameDynamicModel _gameDynamicModel;

        public List<IncrementalFlashSaleDynamicModel> incrementalFlashSales;

        public override void OnResponse()
        {
            // Replaces the model's list reference outright instead of merging; a fresh call whose
            // response omits the field assigns null.
            _gameDynamicModel.incrementalFlashSales = incrementalFlashSales;
        }
    }
}

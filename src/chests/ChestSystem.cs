/*
 * Runs the client side of opening chests. Each action first looks up the chest, trying free chests
 * and then the chest warehouse. It checks the chest's opening state, timing or premium balance
 * locally, then sends a server call stamped with the server timestamp. The result goes back
 * through the caller's success or error delegate. Timing comes from ChestModel.GetFinishOpenTime
 * together with the user's finish-booster expiry. Instant-open prices convert the remaining
 * seconds into premium through the resources warehouse. Local models are changed only inside
 * success handlers, so a failed call leaves the chest where it was.
 */
using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.chests;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.buildings;
using zaltanix.resources;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zenject;

namespace zaltanix.chests
{
    public class ChestSystem
    {
        public delegate void OnChestError(int errorCode);
        public delegate void OnChestSuccess(GachaPrizesModel[] prizes);
        public delegate void OnChestStartOpenSuccess();

        /// <summary>
        /// Free chests are read from this dynamic model, and owned chests are looked up in
        /// _chestWarehouse.
        /// </summary>
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        /// <summary>
        /// Most methods read time through _serverTime; GetOpenTimeLeft(ChestModel) reads it through
        /// _serverTimeController instead.
        /// </summary>
        [Inject] private ServerTimeController _serverTime;
        [Inject] private BuildingsController _buildingsController;
        [Inject] private CallFactory _callFactory;
        [Inject] private IWarehouse<ChestModel> _chestWarehouse;
        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject] private UserController _userController;
        [Inject] private ServerTimeController _serverTimeController;

        /// <summary>
        /// Starts the timed opening of a chest that is not already opening. Only the server call is
        /// made; no local model is changed here, even on success.
        /// </summary>
        public void StartOpen(string chestId, OnChestStartOpenSuccess successCallback, OnChestError errorCallback)
        {
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
                return;
            }

            if (chestModel.isOpening)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
                return;
            }

            int timestamp = _serverTime.GetServerTimestamp();

            CallStartOpen call = _callFactory.Create<CallStartOpen>();
            call.Id = chestId;
            call.Time = timestamp;
            // The first lambda runs on success and the second on failure. Any failure is reported
            // as ResultCallError, whatever the server returned.
            call.Call(
                (CallBase callObject) =>
                {
                    if (successCallback != null)
                    {
                        successCallback();
                    }
                },
                (CallBase callObject) => { CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback); }
            );
        }

        /// <summary>
        /// Opens a closed chest at once for premium. The chest must not be opening, and the player
        /// must hold at least the price computed from its current time left.
        /// </summary>
        public void OpenInstantly(string chestId, string chestInventoryIndex, OnChestSuccess successCallback,
            OnChestError errorCallback)
        {
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
                return;
            }

            if (chestModel.isOpening)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
                return;
            }


            // The price is worked out from the time left at this moment, through
            // ValidateResources.
            bool hasResources = ValidateResources(chestModel);
            if (!hasResources)
            {
                CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
                return;
            }

            int timestamp = _serverTime.GetServerTimestamp();

            CallOpenInstantly call = _callFactory.Create<CallOpenInstantly>();
            call.Id = chestId;
            call.Time = timestamp;
            call.Call(
                (CallBase callObject) =>
                {
                    // The chest is removed locally before the prizes reach the caller, so the
                    // callback already sees it gone from both the dynamic model and the warehouse.
                    RemoveChest(chestId, chestInventoryIndex, isFreeChest);

                    // The success handler receives the call object; casting it back gives access
                    // to the prizes the server returned.
                    CallOpenInstantly callResult = (CallOpenInstantly)callObject;

                    if (successCallback != null)
                    {
                        successCallback(callResult.prizes);
                    }
                },
                (CallBase callObject) => { CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback); }
            );
        }

        /// <summary>
        /// Collects a chest whose timer has run out. It is allowed only while isOpening is set and
        /// once the server time reaches the finish time.
        /// </summary>
        public void FinishOpen(string chestId, string chestInventoryIndex, OnChestSuccess successCallback,
            OnChestError errorCallback)
        {
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
                return;
            }

            if (!chestModel.isOpening)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
                return;
            }

            var chestStaticModel = _gameStaticModel.GetChest(chestModel.templateId);
            var serverTime = _serverTime.GetServerTime();
            var userModel = _userController.View.Model;
            var finishBoosterTime = userModel.finishBoosterTime.Value.ToDate();
            // The finish time depends on the chest, its template, the user's booster expiry and
            // the current server time, which are all passed to ChestModel.GetFinishOpenTime.
            var finishOpenTime = ChestModel.GetFinishOpenTime(chestModel, chestStaticModel, finishBoosterTime,
                serverTime);

            // Equal times pass, so a chest that finishes exactly at serverTime can be collected.
            if (serverTime < finishOpenTime)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
                return;
            }

            int timestamp = _serverTime.GetServerTimestamp();

            CallFinishOpen call = _callFactory.Create<CallFinishOpen>();
            call.Id = chestId;
            call.Time = timestamp;
            call.Call(
                (CallBase callObject) =>
                {
                    RemoveChest(chestId, chestInventoryIndex, isFreeChest);

                    CallFinishOpen callResult = (CallFinishOpen)callObject;

                    if (successCallback != null)
                    {
                        successCallback(callResult.prizes);
                    }
                },
                (CallBase callObject) => { CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback); }
            );
        }

        /// <summary>
        /// Same checks as FinishOpen, but it takes no inventory index and counts repeated opens
        /// through extraOpen.
        /// </summary>
        public void FinishOpenFree(string chestId, OnChestSuccess successCallback, OnChestError errorCallback)
        {
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
                return;
            }

            if (!chestModel.isOpening)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
                return;
            }

            var chestStaticModel = _gameStaticModel.GetChest(chestModel.templateId);
            var serverTime = _serverTime.GetServerTime();
            var userModel = _userController.View.Model;
            var finishBoosterTime = userModel.finishBoosterTime.Value.ToDate();
            var finishOpenTime = ChestModel.GetFinishOpenTime(chestModel, chestStaticModel, finishBoosterTime,
                serverTime);

            if (serverTime < finishOpenTime)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
                return;
            }

            // This is computed before the call, so the handler compares the count this open will
            // reach. For example, extraOpen 2 gives 3, and the chest is then removed.
            var extraOpen = chestModel.extraOpen + 1;

            int timestamp = _serverTime.GetServerTimestamp();

            CallFinishOpenFree call = _callFactory.Create<CallFinishOpenFree>();
            call.Id = chestId;
            call.Time = timestamp;
            call.Call(
                (CallBase callObject) =>
                {
                    // Below three opens, the chest stays in the local models after a successful
                    // call.
                    if (extraOpen >= 3)
                    {
                        RemoveChest(chestId, chestId, isFreeChest);    
                    }
                    

                    CallFinishOpenFree callResult = (CallFinishOpenFree)callObject;

                    if (successCallback != null)
                    {
                        successCallback(callResult.prizes);
                    }
                },
                (CallBase callObject) => { CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback); }
            );
        }

        /// <summary>
        /// Pays premium to skip the rest of a running timer, so it accepts only a chest whose timer
        /// is still counting down.
        /// </summary>
        public void FinishOpenInstantly(string chestId, string chestInventoryIndex, OnChestSuccess successCallback,
            OnChestError errorCallback)
        {
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
                return;
            }

            if (!chestModel.isOpening)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
                return;
            }

            var chestStaticModel = _gameStaticModel.GetChest(chestModel.templateId);
            var serverTime = _serverTime.GetServerTime();
            var userModel = _userController.View.Model;
            var finishBoosterTime = userModel.finishBoosterTime.Value.ToDate();
            var finishOpenTime = ChestModel.GetFinishOpenTime(chestModel, chestStaticModel, finishBoosterTime,
                serverTime);

            // Check if the chest has finished opening
            if (serverTime < chestModel.startOpenTime || serverTime >= finishOpenTime)
            {
                // With startOpenTime 10:00 and a finish of 11:00, a call at 10:30 passes, while
                // 09:59 or 11:00 is rejected. A finished chest goes through FinishOpen instead.
                CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
                return;
            }

            // The price comes from the time left right now, so it shrinks as the timer runs.
            bool hasResources = ValidateResources(chestModel);
            if (!hasResources)
            {
                CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
                return;
            }

            int timestamp = _serverTime.GetServerTimestamp();

            CallFinishOpenInstantly call = _callFactory.Create<CallFinishOpenInstantly>();
            call.Id = chestId;
            call.Time = timestamp;
            call.Call(
                (CallBase callObject) =>
                {
                    RemoveChest(chestId, chestInventoryIndex, isFreeChest);

                    CallFinishOpenInstantly callResult = (CallFinishOpenInstantly)callObject;

                    if (successCallback != null)
                    {
                        successCallback(callResult.prizes);
                    }
                },
                (CallBase callObject) => { CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback); }
            );
        }

        /// <summary>
        /// Time left for a chest that is already opening. Nothing clamps the result, so it goes
        /// negative once the finish time has passed.
        /// </summary>
        public TimeSpan GetOpenTimeLeft(ChestDynamicModel chestModel)
        {
            var chestStaticModel = _gameStaticModel.GetChest(chestModel.templateId);
            var serverTime = _serverTime.GetServerTime();
            var userModel = _userController.View.Model;
            var finishBoosterTime = userModel.finishBoosterTime.Value.ToDate();
            var finishOpenTime = ChestModel.GetFinishOpenTime(chestModel, chestStaticModel, finishBoosterTime, serverTime);

            TimeSpan timeLeft = finishOpenTime - serverTime;

            return timeLeft;
        }

        /// <summary>
        /// Time left for a warehouse chest. An opening chest uses the overload above; a closed one
        /// reports its full template duration.
        /// </summary>
        public TimeSpan GetOpenTimeLeft(ChestModel chestModel)
        {
            TimeSpan timeLeft;
            if (chestModel.data.isOpening)
            {
                timeLeft = GetOpenTimeLeft(chestModel.data);
            }
            else
            {
                var finishBoosterTime = _userController.View.Model.finishBoosterTime.Value.ToDate();
                var serverTime = _serverTimeController.GetServerTime();
                // time_to_open is in seconds. While the booster has not expired it is halved and
                // truncated, so 3601 becomes 1800.
                int timeInSeconds = chestModel.template.time_to_open;
                if (finishBoosterTime > serverTime)
                {
                    timeInSeconds = (int) (timeInSeconds * 0.5f);
                }
                
                // This TimeSpan constructor accepts seconds above 59 and normalises them, so 1800
                // gives 30 minutes.
                timeLeft = new TimeSpan(0, 0, timeInSeconds);
            }

            return timeLeft;
        }

        /// <summary>
        /// Returns the premium price to open now, plus the time left it was computed from, so the
        /// UI can show both from one calculation.
        /// </summary>
        public int GetOpenInstantlyPriceQuantity(ChestDynamicModel chestModel, out TimeSpan timeLeft)
        {
            timeLeft = GetOpenTimeLeft(chestModel);

            int priceQuantity = GetOpenInstantlyPriceQuantity(timeLeft);
            return priceQuantity;
        }

        /// <summary>
        /// Same as the overload above, for a warehouse chest that may still be closed.
        /// </summary>
        public int GetOpenInstantlyPriceQuantity(ChestModel chestModel, out TimeSpan timeLeft)
        {
            timeLeft = GetOpenTimeLeft(chestModel);

            int priceQuantity = GetOpenInstantlyPriceQuantity(timeLeft);
            return priceQuantity;
        }

        /// <summary>
        /// Seconds are floored before conversion, so 90.9 s becomes 90. The "time" resource is then
        /// converted into a premium amount by the resources warehouse.
        /// </summary>
        private int GetOpenInstantlyPriceQuantity(TimeSpan timeLeft)
        {
            ResourcesWarehouse resourcesWarehouse = _buildingsController.resources;
            int timeLeftInSeconds = (int) Math.Floor(timeLeft.TotalSeconds);
            int priceQuantity = resourcesWarehouse.CalculateConversionToPremium("time", timeLeftInSeconds);

            return priceQuantity;
        }

        /// <summary>
        /// The premium resource id that instant-open prices are expressed in.
        /// </summary>
        public string GetOpenInstantlyPriceResource()
        {
            ResourcesWarehouse resourcesWarehouse = _buildingsController.resources;

            return resourcesWarehouse.GetPremiumId();
        }

        /// <summary>
        /// True when the current premium balance covers the instant-open price; an equal amount is
        /// enough.
        /// </summary>
        private bool ValidateResources(ChestDynamicModel chestModel)
        {
            ResourcesWarehouse resourcesWarehouse = _buildingsController.resources;
            int premiumAmount = resourcesWarehouse.GetPremium();

            TimeSpan timeLeft;
            int premiumOpenInstantly = GetOpenInstantlyPriceQuantity(chestModel, out timeLeft);

            if (premiumAmount < premiumOpenInstantly)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Invokes an error delegate in one place and skips it when it is null.
        /// </summary>
        private void CallChestErrorCallback(int errorCode, OnChestError errorCallback)
        {
            if (errorCallback != null)
            {
                errorCallback(errorCode);
            }
        }

        /// <summary>
        /// A free chest with this id wins over a warehouse chest with the same id. Returns null
        /// when neither has it, with isFreeChest left false.
        /// </summary>
        private ChestDynamicModel GetChest(string chestId, out bool isFreeChest)
        {
            // Check on free chests
            var chestModel = _gameDynamicModel.GetFreeChest(chestId);

            if (chestModel != null)
            {
                isFreeChest = true;
                return chestModel;
            }

            // Check on player chests
            isFreeChest = false;
            // Warehouse entries wrap the dynamic model in their data field.
            var chestWarehouseModel = _chestWarehouse.Find(chestId);
            if (chestWarehouseModel != null)
            {
                chestModel = chestWarehouseModel.data;
            }

            return chestModel;
        }

        /// <summary>
        /// The inventory index selects the entry in the free or player list, while the chest id
        /// removes the warehouse entry.
        /// </summary>
        private void RemoveChest(string chestId, string chestInventoryIndex, bool isFreeChest)
        {
            if (isFreeChest)
            {
                _gameDynamicModel.RemoveFreeChest(chestInventoryIndex);
            }
            else
            {
                _gameDynamicModel.RemovePlayerChest(chestInventoryIndex);
            }

            _chestWarehouse.Unregister(chestId);
        }
        
        /// <summary>
        /// Sends a time-reduction request for a chest that is opening. No time or premium check is
        /// made locally, and nothing local is changed.
        /// </summary>
        public void ReduceTime(string chestId, OnChestStartOpenSuccess successCallback, OnChestError errorCallback)
        {
            bool isFreeChest;
            ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);

            if (chestModel == null)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
                return;
            }

            if (!chestModel.isOpening)
            {
                CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
                return;
            }

            
            int timestamp = _serverTime.GetServerTimestamp();

            CallReduceTime call = _callFactory.Create<CallReduceTime>();
            call.Id = chestId;
            call.Time = timestamp;
            call.Call(
                (CallBase callObject) =>
                {
                    if (successCallback != null)
                    {
                        successCallback();
                    }
                },
                (CallBase callObject) => { CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback); }
            );
        }

        /// <summary>
        /// Requests a booster with no local checks. The booster reaches this class only through the
        /// user's finishBoosterTime, which the timing methods read.
        /// </summary>
        public void AddBooster(OnChestStartOpenSuccess successCallback, OnChestError errorCallback)
        {
            int timestamp = _serverTime.GetServerTimestamp();

            CallAddBooster call = _callFactory.Create<CallAddBooster>();
            call.Time = timestamp;
            call.Call(
                (CallBase callObject) =>
                {
                    if (successCallback != null)
                    {
                        successCallback();
                    }
                },
                (CallBase callObject) => { CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback); }
            );
        }
    }
}

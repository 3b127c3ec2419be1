/*
 * Validates a gacha spin against static data, the server clock and the player's resources, then
 * asks the server to run it and passes the returned prizes to the caller. Each failed check
 * reports one ErrorCodes value and stops. The checks run in this order: not found, inactive,
 * outside its date window, too few resources. A failed server call is always reported as
 * ResultCallError.
 */
using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.corebase;
using zaltanix.corebase.user;
using UnityEngine;
using Zenject;

namespace zaltanix.gacha
{
    public class GachaSpinSystem
    {
        public delegate void OnSpinError(int errorCode);
        public delegate void OnSpinSuccess(GachaPrizesModel[] prizes);

        [Inject] private DiContainer _zenject;
        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject] private ServerTimeController _serverTime;
        [Inject] private UserController _userController;

        public void LaunchSpin(string spinId, OnSpinSuccess spinSuccessCallback, OnSpinError spinErrorCallback)
        {
            GachaSpinStaticModel gachaSpinModel = _gameStaticModel.GetGachaSpin(spinId);
            
            if (gachaSpinModel == null)
            {
                CallSpinErrorCallback(ErrorCodes.SpinNotFound, spinErrorCallback);
                return;
            }

            if (!gachaSpinModel.active)
            {
                CallSpinErrorCallback(ErrorCodes.SpinNotActive, spinErrorCallback);
                return;
            }

            DateTime serverTime = _serverTime.GetServerTime();
            // The window is half-open: a spin is allowed from start_date up to, but not including,
            // end_date.
            if (serverTime < gachaSpinModel.start_date || serverTime >= gachaSpinModel.end_date)
            {
                CallSpinErrorCallback(ErrorCodes.SpinInvalidDate, spinErrorCallback);
                return;
            }

            int playerResourceAmount = _userController.GetResourceAmount(gachaSpinModel.resource);
            // Holding exactly the cost is enough; only a smaller amount fails.
            if (playerResourceAmount < gachaSpinModel.amount)
            {
                CallSpinErrorCallback(ErrorCodes.SpinNotEnoughResources, spinErrorCallback); 
                return;
            }

            // The call object is resolved from the Zenject container, and only the spin id is set
            // on it here, with no timestamp.
            CallSpinLaunch call = _zenject.Resolve<CallSpinLaunch>();
            call.spin = spinId;
            call.Call(
                (CallBase callObject) =>
                {
                    CallSpinLaunch callResult = (CallSpinLaunch)callObject;

                    if (spinSuccessCallback != null)
                    {
                        spinSuccessCallback(callResult.prizes);
                    }
                },
                (CallBase callObject) => { CallSpinErrorCallback(ErrorCodes.ResultCallError, spinErrorCallback); }
            );
        }

        /// <summary>
        /// Invokes the error delegate in one place and skips it when it is null.
        /// </summary>
        private void CallSpinErrorCallback(int errorCode, OnSpinError spinErrorCallback)
        {
            if (spinErrorCallback != null)
            {
                spinErrorCallback(errorCode);
            }
        }
    }
}

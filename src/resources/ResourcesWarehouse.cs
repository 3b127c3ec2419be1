/*
 * Answers questions about the premium currency: its id comes from the configuration, the player's
 * amount comes from UserController, and other resources are converted into it at a configured
 * rate, rounded up.
 */
using System;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.resources
{
    public class ResourcesWarehouse
    {
        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject] private UserController _userController;

        public string GetPremiumId()
        {
            return _gameStaticModel.GetConfiguration().premium_resource;
        }

        public int GetPremium()
        {
            return _userController.GetResourceAmount(GetPremiumId());
        }

        public int CalculateConversionToPremium(string resourceId, int amount)
        {
            // Rounds up, so any fraction costs a whole premium unit. For example, 10 units at a
            // rate of 0.15 gives 1.5, which becomes 2.
            return (int) Math.Ceiling(amount * _gameStaticModel.GetConfiguration().conversion_to_premium[resourceId]);
        }
    }
}

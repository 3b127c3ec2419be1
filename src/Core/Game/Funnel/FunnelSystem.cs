/*
 * Maps the local player's numeric funnel value to a name in FunnelSettings, and treats any value
 * outside the name array as having no funnel.
 */
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Configs;
using Zenject;

namespace Zaltanix.Core.Game.Funnel
{
    public class FunnelSystem: IFunnelSystem
    {
        private readonly FunnelSettings _settings;
        private readonly UserModel _userModel;
        
        public FunnelSystem(FunnelSettings settings, [Inject(Id = "localplayer")] UserModel userModel)
        {
            _settings = settings;
            _userModel = userModel;
        }

        public bool HasFunnel
        {
            get
            {
                // Only 0 to Length-1 counts. With three names, funnel -1 or 3 gives false.
                return _userModel.funnel > -1 && _userModel.funnel < _settings.funnelNames.Length;
            }
        }

        public string FunnelId
        {
            get
            {
                // This guard keeps the array index below from throwing, so callers get an empty
                // string instead.
                if (!HasFunnel)
                {
                    return string.Empty;
                }
                
                return _settings.funnelNames[_userModel.funnel];
            }
        }
    }
}

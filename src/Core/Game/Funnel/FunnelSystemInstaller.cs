/*
 * Installer asset that binds the FunnelSettings edited in the Inspector and one shared
 * FunnelSystem, exposed under its own type and every interface it implements.
 */
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Configs;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Funnel
{
    [CreateAssetMenu(fileName = "FunnelSettingsInstaller", menuName = "Installers/FunnelSettingsInstaller")]
    public class FunnelSystemInstaller : ScriptableObjectInstaller<FunnelSystemInstaller>
    {
        [SerializeField] private FunnelSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings).AsSingle();
            // FunnelSystem's constructor also needs a UserModel bound with id "localplayer", and
            // this installer does not bind it.
            Container.BindAllInterfacesAndSelf<FunnelSystem>().To<FunnelSystem>().AsSingle();
        }
    }
}

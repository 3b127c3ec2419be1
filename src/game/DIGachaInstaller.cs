/*
 * Scene installer that binds one shared GachaSpinSystem; Zenject fills its [Inject] fields when it
 * creates it.
 */
using zaltanix.gacha;
using Zenject;

namespace zaltanix.game
{
    public class DIGachaInstaller : MonoInstaller<DIGachaInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<GachaSpinSystem>().AsSingle();
        }
    }
}

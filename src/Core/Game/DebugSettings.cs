/*
 * A Zenject installer kept as a ScriptableObject asset; the two settings objects edited on the
 * asset in the Inspector are bound as instances, so other classes can inject them.
 */
using UnityEngine;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Frameworks.Assertion.Systems;
using Zenject;

namespace Zaltanix.Core.Game
{
    [CreateAssetMenu(fileName = "DebugSettings", menuName = "Installers/Debug Settings")]
    public class DebugSettings : ScriptableObjectInstaller
    {
        public WebCallJsonEngineSettings WebCallEngineSettings;
        public AssertionSystemSettings AssertionSystem;
        
        public override void InstallBindings()
        {
            // BindInstance binds by the field's declared type, so consumers inject
            // WebCallJsonEngineSettings and AssertionSystemSettings directly.
            Container.BindInstance(WebCallEngineSettings);
            Container.BindInstance(AssertionSystem);
        }
    }
}

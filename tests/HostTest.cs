/*
 * Base for every test class. Each instance creates its own Host, clears PlayerPrefs and resolves
 * the local player model by id, and disposes the host when xUnit disposes the instance. Resolve
 * and Menu shorten container and menu provider lookups, with a menu found by its type name.
 */
using System;
using UnityEngine;
using Zaltanix.Example;
using zaltanix.killshow;
using zaltanix.ui;

namespace Zaltanix.Tests
{
    public abstract class HostTest : IDisposable
    {
        protected const string Prizes = "{\"prizes\":[{\"Type\":0,\"json\":\"gold\",\"value\":700,\"highlight\":true},{\"Type\":1,\"json\":\"dusk\"}]}";
        protected readonly Host _host = new Host();
        protected readonly GameDynamicModel _player;
        /// <summary>
        /// Unix seconds taken at construction; the countdown and expiry checks compare against it.
        /// </summary>
        protected readonly int _now = (int) DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        protected HostTest()
        {
            PlayerPrefs.DeleteAll();
            _player = Resolve<GameDynamicModel>("localplayer");
        }

        protected T Resolve<T>(string id = null)
        {
            return _host.container.ResolveId<T>(id);
        }

        protected T Menu<T>() where T : BasicMenu
        {
            return Resolve<MenuProvider>().GetMenuNow<T>(typeof(T).Name);
        }

        public void Dispose()
        {
            _host.Dispose();
        }
    }
}

/*
 * Creates each menu on first request from the Resources prefab with the same name, instantiated
 * through the Zenject container so its [Inject] fields are filled. It caches the menu by name and
 * returns that same instance after that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class MenuProvider
    {
        [Inject] private DiContainer _container;
        private readonly Dictionary<string, BasicMenu> _menus = new Dictionary<string, BasicMenu>();

        public T GetMenuNow<T>(string menuName) where T : BasicMenu
        {
            BasicMenu menu;
            if (!_menus.TryGetValue(menuName, out menu))
            {
                GameObject menuObject = _container.InstantiatePrefab(Resources.Load(menuName));
                // Deactivated at once so a new menu stays hidden until BasicMenu.Show activates
                // it.
                menuObject.SetActive(false);
                menu = menuObject.GetComponent<BasicMenu>();
                _menus[menuName] = menu;
            }

            // The cache is keyed only by name, so asking for a name with a type other than the
            // cached menu's throws InvalidCastException.
            return (T) menu;
        }

        /// <summary>
        /// Loading is synchronous, so the callback runs before this method returns. A null callback
        /// is allowed and only creates the menu.
        /// </summary>
        public void GetMenu<T>(string menuName, Action<T> onMenuLoaded) where T : BasicMenu
        {
            T menu = GetMenuNow<T>(menuName);
            if (onMenuLoaded != null)
            {
                onMenuLoaded(menu);
            }
        }
    }
}

/*
 * Base for the game's menus that hands subclasses the injected MenuProvider and MenuController, so
 * they can fetch and switch menus.
 */
using zaltanix.ui;
using Zenject;

namespace zaltanix.killshow
{
    public class KillShowBasicMenu : BasicMenu
    {
        [Inject] protected MenuProvider _menuProvider;
        [Inject] protected MenuController _menuController;
    }
}

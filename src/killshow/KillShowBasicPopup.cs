/*
 * Popup base that gives subclasses the injected MenuController.
 */
using zaltanix.ui;
using Zenject;

namespace zaltanix.killshow
{
    public class KillShowBasicPopup : PopupMenu
    {
        [Inject] protected MenuController _menuController;
    }
}

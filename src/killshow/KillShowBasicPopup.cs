using zaltanix.ui;
using Zenject;

namespace zaltanix.killshow
{
    public class KillShowBasicPopup : PopupMenu
    {
        [Inject] protected MenuProvider _menuProvider;
        [Inject] protected MenuController _menuController;
    }
}

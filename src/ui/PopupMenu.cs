/*
 * BasicMenu subtype for popups with no added behaviour.
 */
namespace zaltanix.ui
{
    public class PopupMenu : BasicMenu
    {
    }
}

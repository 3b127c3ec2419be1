/*
 * Menu type that adds nothing to KillShowBasicMenu.
 */
namespace zaltanix.killshow
{
    public class CollectionMenu : KillShowBasicMenu
    {
    }
}

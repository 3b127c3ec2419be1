/*
 * RadioButton subtype with no added behaviour.
 */
namespace zaltanix.killshow
{
    public class SideBarButton : RadioButton
    {
    }
}

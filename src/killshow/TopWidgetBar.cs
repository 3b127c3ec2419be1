/*
 * Top bar menu with no added behaviour. OpenGachaMenu shows it by the name "TopWidgetBar" when it
 * returns to the main menu.
 */
namespace zaltanix.killshow
{
    public class TopWidgetBar : KillShowBasicMenu
    {
    }
}

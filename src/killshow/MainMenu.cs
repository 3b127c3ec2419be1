/*
 * Main menu screen. It adds nothing to KillShowBasicMenu, and OpenGachaMenu fetches it by the name
 * "MainMenu".
 */
namespace zaltanix.killshow
{
    public class MainMenu : KillShowBasicMenu
    {
    }
}

/*
 * Tracks the current main menu and switches to a new one, optionally hiding the old one, while
 * changingMenus is raised.
 */
namespace zaltanix.ui
{
    public class MenuController
    {
        public bool changingMenus { get; private set; }
        public BasicMenu currentMainMenu { get; private set; }

        public void ShowMainMenu(BasicMenu menu, bool hidePrevious)
        {
            changingMenus = true;
            // The previous menu is hidden only if asked, only if one exists, and only if it is a
            // different menu. Showing the current menu again just calls Show.
            if (hidePrevious && currentMainMenu != null && currentMainMenu != menu)
            {
                currentMainMenu.Hide();
            }

            currentMainMenu = menu;
            menu.Show();
            // If Hide or Show throws, this line is never reached and changingMenus stays true.
            changingMenus = false;
        }
    }
}

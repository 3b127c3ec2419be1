/*
 * GachaPanel screen that shows opened prizes and then returns to the menu it came from. The caller
 * stores the previous menu, the chest's display name and the prizes first. OnInAnimationStart then
 * runs OnShow and passes the stored prizes to Setup, so SetPrizes has to come before that message.
 * OnContinueButtonClick closes the panel and, for MAIN_MENU, rebuilds the main screen with its top
 * and side bars.
 */
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.gachas;
using zaltanix.ui;
using TMPro;
using Zenject;

namespace zaltanix.killshow
{
    public class OpenGachaMenu : GachaPanel
    {
        public enum ePreviousMenu
        {
            MAIN_MENU
        }

        public bool doFlyingEffects;
        public TextMeshProUGUI chestViewNameLabel;

        [Inject] private MenuProvider _menuProvider;
        [Inject] private MenuController _menuController;

        /// <summary>
        /// Defaults to MAIN_MENU, the enum's first value, so the continue button returns to the
        /// main menu even if SetPreviousMenu is never called.
        /// </summary>
        private ePreviousMenu _previousMenu;
        private GachaPrizesModel[] _prizes;

        public void SetPreviousMenu(ePreviousMenu previousMenu)
        {
            _previousMenu = previousMenu;
        }

        public void SetChestViewName(string chestViewName)
        {
            chestViewNameLabel.text = chestViewName;
        }

        public void SetPrizes(GachaPrizesModel[] prizes)
        {
            _prizes = prizes;
        }

        public void OnInAnimationStart()
        {
            OnShow();
            Setup(_prizes);
        }

        public void OnContinueButtonClick()
        {
            OnClose();

            if (_previousMenu == ePreviousMenu.MAIN_MENU)
            {
                // MenuProvider creates the menu from its prefab on first use and hands back the
                // cached instance after that.
                MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
                _menuProvider.GetMenuNow<TopWidgetBar>("TopWidgetBar").Show();
                _menuProvider.GetMenuNow<SideWidgetBar>("SideWidgetBar").Show();
                // With hidePrevious true, MenuController hides whatever main menu was current if
                // it is not this one, then shows this one.
                _menuController.ShowMainMenu(mainMenu, true);
            }
        }
    }
}

/*
 * End-of-season menu. It shows the arena and elo before and after the season, taken from an inbox
 * message. On continue it claims that message and opens the gacha menu with the returned prizes.
 * SetInBoxMessage must be called before the in-animation starts, because both widgets read from
 * the stored message.
 */
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Systems;
using zaltanix.coreserver.calls.gachas;
using Zenject;

namespace zaltanix.killshow
{
    public class FinishSeasonMenu : KillShowBasicMenu
    {
        public SeasonArenaWidget previousArenaWidget;
        public SeasonArenaWidget nextArenaWidget;

        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private CoreInBoxSystem _coreInBoxSystem;

        private Message _inBoxMessage;

        public void SetInBoxMessage(Message message)
        {
            _inBoxMessage = message;
        }

        public void OnInAnimationStart()
        {
            ShowArenaWidget(previousArenaWidget, SeasonArenaWidget.eMode.PREVIOUS, _inBoxMessage.previous_arena, _inBoxMessage.previous_elo);
            ShowArenaWidget(nextArenaWidget, SeasonArenaWidget.eMode.NEXT, _inBoxMessage.next_arena, _inBoxMessage.next_elo);
        }

        public void OnOutAnimationFinish()
        {
            previousArenaWidget.Hide();
            nextArenaWidget.Hide();
        }

        public void OnContinueButtonClick()
        {
            // The empty fail handler means a failed claim leaves this menu open and unchanged.
            _coreInBoxSystem.Claim(_inBoxMessage, OnClaimSuccess, () => { });
        }

        private void ShowArenaWidget(SeasonArenaWidget widget, SeasonArenaWidget.eMode mode, string arenaId, int elo)
        {
            widget.SetMode(mode);
            // The arena id from the message is looked up in the static model.
            widget.SetArenaModel(_gameStaticModel.GetArena(arenaId));
            widget.SetElo(elo);
            widget.Show();
        }

        private void OnClaimSuccess(GachaPrizesModel[] prizes)
        {
            // _menuProvider and _menuController are inherited. The gacha menu gets its return
            // target and prizes before it is shown as the main menu.
            OpenGachaMenu openGachaMenu = _menuProvider.GetMenuNow<OpenGachaMenu>("OpenGachaMenu");
            openGachaMenu.SetPreviousMenu(OpenGachaMenu.ePreviousMenu.MAIN_MENU);
            openGachaMenu.SetPrizes(prizes);
            _menuController.ShowMainMenu(openGachaMenu, true);
        }
    }
}

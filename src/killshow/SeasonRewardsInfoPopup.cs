/*
 * Shows arena reward info for the current season. On in-animation it wires the scroller's click
 * callback, shows the scroller, and starts a countdown for the first season not yet finished.
 * Clicking an arena moves the selection to it and fills the chest reward labels from that arena's
 * static model. Out-animation stops the countdown and clears the selection, and the scroller is
 * hidden once the animation finishes.
 */
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.ui;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.killshow
{
    public class SeasonRewardsInfoPopup : PopupMenu
    {
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI timeLeftTitle;
        public TextMeshProUGUI timeLeftLabel;
        public ArenaRewardInfoWidgetsScroller arenaRewardInfoWidgetsScroller;
        public ArenaChestRewardWidget[] arenaChestRewardWidgets;
        public ArenaChestRewardWidget[] guaranteedArenaChestRewardWidgets;
        public SeasonCountdownWidget seasonCountdownWidget;

        [Inject] private SeasonSystem _seasonSystem;
        private ArenaRewardInfoWidget _selectedArenaRewardInfoWidget;

        public void OnInAnimationStart()
        {
            arenaRewardInfoWidgetsScroller.SetClickCallback(OnArenaRewardInfoWidgetClick);
            arenaRewardInfoWidgetsScroller.Show();

            var currentSeason = _seasonSystem.GetFirstNotFinishedSeason();

            seasonCountdownWidget.SetSeason(currentSeason);
            seasonCountdownWidget.Show();
        }

        public void OnOutAnimationStart()
        {
            seasonCountdownWidget.Stop();
            // Cleared so that the next showing starts with nothing selected and the first click
            // isn't treated as a repeat.
            _selectedArenaRewardInfoWidget = null;
        }

        public void OnOutAnimationFinish()
        {
            arenaRewardInfoWidgetsScroller.Hide();

        }

        /// <summary>
        /// Clicking the already selected widget does nothing. The widget arrays need at least three
        /// chest entries, ordered gold, gems, tokens, and at least two guaranteed entries, ordered
        /// epic tokens, then rare tokens.
        /// </summary>
        public void OnArenaRewardInfoWidgetClick(ArenaRewardInfoWidget newArenaRewardInfoWidget)
        {
            if(_selectedArenaRewardInfoWidget == newArenaRewardInfoWidget)
            {
                return;
            }

            if(_selectedArenaRewardInfoWidget != null)
            {
                _selectedArenaRewardInfoWidget.Deselect();
            }

            _selectedArenaRewardInfoWidget = newArenaRewardInfoWidget;

            if(_selectedArenaRewardInfoWidget != null)
            {
                _selectedArenaRewardInfoWidget.Select();
            }

            ArenaStaticModel arenaStaticModel = _selectedArenaRewardInfoWidget.staticModel;

            arenaChestRewardWidgets[0].SetQuantityLabel( arenaStaticModel.gold.ToDotSeparated() );
            arenaChestRewardWidgets[1].SetQuantityLabel( arenaStaticModel.gems.ToDotSeparated() );
            arenaChestRewardWidgets[2].SetQuantityLabel( arenaStaticModel.tokens.ToDotSeparated() );

            guaranteedArenaChestRewardWidgets[0].SetQuantityLabel( arenaStaticModel.epic_tokens.ToDotSeparated() );
            guaranteedArenaChestRewardWidgets[1].SetQuantityLabel( arenaStaticModel.rare_tokens.ToDotSeparated() );
        }
    }
}

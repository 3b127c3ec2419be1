/*
 * Displays one arena card on the season-finish screen. The caller sets the mode, elo and arena
 * model first. Show then fills the title by mode, the localized arena name, the large icon and the
 * elo as a dot-separated number. Hide clears the arena and deactivates the object, so an arena
 * must be set again before the next Show.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.killshow
{
    public class SeasonArenaWidget : MonoBehaviour
    {
        public enum eMode
        {
            PREVIOUS = 0,
            NEXT = 1
        }

        public Image arenaIcon;
        public TextMeshProUGUI title;
        public TextMeshProUGUI arenaNameLabel;
        public TextMeshProUGUI eloLabel;

        [Inject] private IAssetProvider _assetProvider;

        public ArenaStaticModel arena { get; private set; }
        public eMode mode { get; private set; }

        private int _elo;

        public void SetMode(eMode newMode)
        {
            mode = newMode;
        }

        public void SetElo(int newElo)
        {
            _elo = newElo;
        }

        public void SetArenaModel(ArenaStaticModel newArena)
        {
            arena = newArena;
        }

        public void Show()
        {
            gameObject.SetActive(true);

            if(mode == eMode.NEXT)
            {
                title.text = Language.Get("BU_FINISH_SEASON_MENU_NEXT_SEASON", "BUILDER");
            }
            else
            {
                title.text = Language.Get("BU_FINISH_SEASON_MENU_PREVIOUS_SEASON", "BUILDER");
            }

            arenaNameLabel.text = Language.Get(arena.id, "ARENAS");

            // Loads the sprite named after the arena icon with a "_large" suffix, then resizes the
            // image to the sprite's native size.
            arenaIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(arena.icon + "_large");
            arenaIcon.SetNativeSize();
            eloLabel.text = _elo.ToDotSeparated();
        }

        public void Hide()
        {
            arena = null;
            gameObject.SetActive(false);
        }
    }
}

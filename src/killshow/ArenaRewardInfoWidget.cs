/*
 * Radio button for one arena: it shows the arena's localized name and reports clicks through a
 * callback.
 */
using System;
using Zaltanix.Core.Game.Utils;
using TMPro;

namespace zaltanix.killshow
{
    public class ArenaRewardInfoWidget : RadioButton
    {
        public TextMeshProUGUI nameLabel;

        public ArenaStaticModel staticModel { get; private set; }

        private Action<ArenaRewardInfoWidget> _clickCallback;

        public void SetStaticModel(ArenaStaticModel newStaticModel)
        {
            staticModel = newStaticModel;
            // Uses the ARENAS category, so an untranslated id is shown as the raw id.
            nameLabel.text = Language.Get(staticModel.id, "ARENAS");
        }

        public void SetClickCallback(Action<ArenaRewardInfoWidget> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void OnClick()
        {
            // SetClickCallback must run first, or this throws a NullReferenceException.
            _clickCallback(this);
        }
    }
}

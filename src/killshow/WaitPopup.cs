/*
 * Popup whose title and description labels callers set directly.
 */
using TMPro;

namespace zaltanix.killshow
{
    public class WaitPopup : KillShowBasicPopup
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;

        public void SetTitleText(string text)
        {
            titleLabel.text = text;
        }

        public void SetDescriptionText(string text)
        {
            descriptionLabel.text = text;
        }
    }
}

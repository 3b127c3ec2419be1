/*
 * Sale banner that stores its index and shows a localized title; it hides itself when given no
 * sale info.
 */
using TMPro;
using UnityEngine;
using Zaltanix.Core.Game.Utils;

namespace zaltanix.killshow
{
    public class GalleryBannerWidget : MonoBehaviour
    {
        public TextMeshProUGUI titleLabel;

        public int index { get; private set; }

        public void SetSaleInfoModel(KillshowSaleInfoStaticModel info, int newIndex)
        {
            // The index is stored even when info is null.
            index = newIndex;
            gameObject.SetActive(info != null);

            if (info != null)
            {
                // Uses the OFFERS category, so an untranslated key is shown as is.
                titleLabel.text = Language.Get(info.title_key, "OFFERS");
            }
        }
    }
}

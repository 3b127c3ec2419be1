/*
 * Shows the gacha string of a sale's chest in a label.
 */
using TMPro;
using UnityEngine;

namespace zaltanix.killshow
{
    public class SaleChestWidget : MonoBehaviour
    {
        public TextMeshProUGUI gachaLabel;

        public void SetGachaMode(string gacha)
        {
            gachaLabel.text = gacha;
        }
    }
}

/*
 * Shows a reward quantity, taking text the caller has already formatted.
 */
using TMPro;
using UnityEngine;

namespace zaltanix.killshow
{
    public class ArenaChestRewardWidget : MonoBehaviour
    {
        public TextMeshProUGUI quantityLabel;

        public void SetQuantityLabel(string quantity)
        {
            quantityLabel.text = quantity;
        }
    }
}

/*
 * Shows one item of a sale (bonus, quantity and name) and keeps the id of the resource the
 * quantity belongs to, so code holding the widget can read it back.
 */
using TMPro;
using UnityEngine;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace zaltanix.killshow
{
    public class SaleItemWidget : MonoBehaviour
    {
        public TextMeshProUGUI bonusLabel;
        public TextMeshProUGUI quantityLabel;
        public TextMeshProUGUI nameLabel;

        public string resource { get; private set; }

        public void SetBonus(int bonus)
        {
            // The bonus is written as a plain integer with no formatting.
            bonusLabel.text = bonus.ToString();
        }

        public void SetResourceQuantity(string newResource, int quantity)
        {
            // Stored together with the quantity text so that resource always names the resource
            // whose amount is on display.
            resource = newResource;
            quantityLabel.text = quantity.ToDotSeparated();
        }

        public void SetName(string newName)
        {
            nameLabel.text = newName;
        }
    }
}

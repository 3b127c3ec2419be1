/*
 * Selectable button with an index, a selected state shown by a marker object, and a notification
 * badge. ShopCategoryButton and SideBarButton build on it.
 */
using TMPro;
using UnityEngine;

namespace zaltanix.killshow
{
    public class RadioButton : MonoBehaviour
    {
        public GameObject selectedObject;
        public GameObject notificationObject;
        public TextMeshProUGUI notificationLabel;

        public int index { get; private set; }
        public bool isSelected { get; private set; }

        public void SetIndex(int newIndex)
        {
            index = newIndex;
        }

        public void Select()
        {
            isSelected = true;
            // Select and Deselect keep isSelected and the marker's active state the same. Neither
            // one touches other buttons, so the group must deselect the rest itself.
            selectedObject.SetActive(true);
        }

        public void Deselect()
        {
            isSelected = false;
            selectedObject.SetActive(false);
        }

        public void Show()
        {
            // Show only activates the object, and this class has no matching Hide.
            gameObject.SetActive(true);
        }

        public void SetNotification(int number)
        {
            // The badge shows only for counts above zero, yet the label is written every time. For
            // example, 0 hides the badge while its text still reads "0".
            notificationObject.SetActive(number > 0);
            notificationLabel.text = number.ToString();
        }
    }
}

/*
 * Column widget that shows its category id and column index as "category/column". For example, 3
 * and 1 give "3/1", and "0/0" before either setter is called.
 */
using TMPro;
using UnityEngine;

namespace zaltanix.killshow
{
    public class ShopColumnWidget : MonoBehaviour
    {
        public TextMeshProUGUI label;

        private int _categoryId;
        private int _columnIndex;

        public void SetCategoryId(int categoryId)
        {
            _categoryId = categoryId;
        }

        public void SetColumnIndex(int columnIndex)
        {
            _columnIndex = columnIndex;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            label.text = _categoryId + "/" + _columnIndex;
        }
    }
}

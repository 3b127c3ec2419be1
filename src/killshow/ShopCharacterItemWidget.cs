/*
 * Shop entry for one category. It is visible only while it holds a flash-sale model whose show
 * flag is set, and it then shows that sale's end date.
 */
using TMPro;
using UnityEngine;

namespace zaltanix.killshow
{
    public class ShopCharacterItemWidget : MonoBehaviour
    {
        public TextMeshProUGUI endDateLabel;

        public int categoryId { get; private set; }

        private IncrementalFlashSaleModel _model;

        public void SetCategoryId(int newCategoryId)
        {
            categoryId = newCategoryId;
        }

        public void SetIncrementalFlashSaleModel(IncrementalFlashSaleModel model)
        {
            _model = model;
        }

        public void Show()
        {
            // A null model, which is what IncrementalFlashSalesWarehouse.Find returns for an
            // unknown sale, hides the widget.
            bool visible = _model != null && _model.dynamicModel.show;
            gameObject.SetActive(visible);

            if (visible)
            {
                // The "u" format gives the universal sortable pattern yyyy-MM-dd HH:mm:ssZ without
                // converting the time, so the date is shown with whatever time zone ToDate
                // produced.
                endDateLabel.text = _model.GetEndDate().ToString("u");
            }
        }
    }
}

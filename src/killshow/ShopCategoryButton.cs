/*
 * RadioButton that carries a shop category id and reports its clicks to one callback set by its
 * owner.
 */
using System;

namespace zaltanix.killshow
{
    public class ShopCategoryButton : RadioButton
    {
        public int categoryId { get; private set; }

        private Action<ShopCategoryButton> _clickCallback;

        public void SetCategoryId(int newCategoryId)
        {
            categoryId = newCategoryId;
        }

        public void SetClickCallback(Action<ShopCategoryButton> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void OnClick()
        {
            // Passes itself so a shared handler can read categoryId. Clicking before
            // SetClickCallback throws NullReferenceException.
            _clickCallback(this);
        }
    }
}

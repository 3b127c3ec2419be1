/*
 * Prize view for a resource: it shows an icon sprite loaded from resources, the prize amount as
 * text, and a highlight tint when the prize is flagged.
 */
using zaltanix.coreserver.calls.gachas;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace zaltanix.coreserver.gachas
{
    public class IconGachaView: GachaPrizeView
    {
        public Image imgHolder;
        private Sprite icon;
        public Color highlightColor;
        public TextMeshProUGUI valueText;
        
        public override void Setup(GachaPrizesModel model)
        {
            this.model = model;
            Show();
        }

        protected  override void SetupHighlight()
        {
            // The colour changes only when highlight is true; otherwise the image keeps the colour
            // it already had.
            if (model.highlight)
            {
                imgHolder.color = highlightColor;
            }
        }

        protected override void SetupJson()
        {
            // Loads the prefab at the model's json path with "Icon" appended, and takes the sprite
            // from that prefab's SpriteRenderer.
            icon = (Resources.Load(model.json + "Icon") as GameObject).GetComponent<SpriteRenderer>().sprite;
            imgHolder.sprite = icon;
        }

        protected override void SetupValue()
        {
            // The amount is shown with plain ToString, without any formatting.
            valueText.text = model.value.ToString();
        }
    }
}

/*
 * Prize view for a character: it loads the prefab named by the model's json field and spawns it
 * under this view, with no value text or highlight.
 */
using Zaltanix.Core.Game.Utils;
using zaltanix.coreserver.calls.gachas;
using UnityEngine;

namespace zaltanix.coreserver.gachas
{
    public class CharacterGachaView: GachaPrizeView
    {
        public GameObject prefab { get; private set; }
    
        public override void Setup(GachaPrizesModel model)
        {
            this.model = model;
            Show();
        
        }
    
        protected override void SetupJson()
        {
            // Instantiating with worldPositionStays false keeps the prefab's local position,
            // rotation and scale relative to this view.
            prefab = Object.Instantiate<GameObject>(Resources.Load(model.json) as GameObject);
            prefab.transform.SetParent(this.transform, false);
        }

        /// <summary>
        /// These are left empty, so Show only builds the character.
        /// </summary>
        protected override void SetupHighlight() { }

        protected override void SetupValue() { }
    }
}

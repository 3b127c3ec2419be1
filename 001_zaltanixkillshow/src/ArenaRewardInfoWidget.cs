using System;
using Zaltanix.Core.Game.Utils;
using TMPro;
using UnityEngine;

namespace zaltanix.killshow
{
    public class ArenaRewardInfoWidget : MonoBehaviour
    {
        public TextMeshProUGUI nameLabel;
        public GameObject selectedObject;

        public ArenaStaticModel staticModel { get; private set; }
        public bool isSelected { get; private set; }

        private Action<ArenaRewardInfoWidget> _clickCallback;

        public void SetStaticModel(ArenaStaticModel newStaticModel)
        {
            staticModel = newStaticModel;
            nameLabel.text = Language.Get(staticModel.id, "ARENAS");
        }

        public void SetClickCallback(Action<ArenaRewardInfoWidget> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void OnClick()
        {
            _clickCallback(this);
        }

        public void Select()
        {
            isSelected = true;
            selectedObject.SetActive(true);
        }

        public void Deselect()
        {
            isSelected = false;
            selectedObject.SetActive(false);
        }
    }
}

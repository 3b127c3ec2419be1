/*
 * Builds one info widget per arena in the static model, parents them under a content transform,
 * and destroys them all on Hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.killshow
{
    public class ArenaRewardInfoWidgetsScroller : MonoBehaviour
    {
        public ArenaRewardInfoWidget widgetPrefab;
        public Transform content;

        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private DiContainer _container;

        /// <summary>
        /// Copied into each widget when it is created. Set it before Show, because later changes do
        /// not reach existing widgets.
        /// </summary>
        private Action<ArenaRewardInfoWidget> _clickCallback;
        private List<ArenaRewardInfoWidget> _widgets = new List<ArenaRewardInfoWidget>();

        public void SetClickCallback(Action<ArenaRewardInfoWidget> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void Show()
        {
            foreach (ArenaStaticModel arena in _gameStaticModel.arenas)
            {
                // Instantiating through the container injects the fields of the new widget's
                // components.
                var widget = _container.InstantiatePrefab(widgetPrefab).GetComponent<ArenaRewardInfoWidget>();
                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position.
                widget.transform.SetParent(content, false);
                widget.SetStaticModel(arena);
                widget.SetClickCallback(_clickCallback);
                // Calling Show again without Hide adds a second set of widgets.
                _widgets.Add(widget);
            }
        }

        public void Hide()
        {
            foreach (ArenaRewardInfoWidget widget in _widgets)
            {
                Destroy(widget.gameObject);
            }

            // Destroy takes effect at the end of the frame; clearing the list makes the next Show
            // start from empty.
            _widgets.Clear();
        }
    }
}

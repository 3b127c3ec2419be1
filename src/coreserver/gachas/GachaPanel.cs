/*
 * Popup that shows gacha prizes. Awake maps each GachaType to a builder. Setup then creates one
 * view per prize: resource icons go into a grid, and a character goes under a placeholder seen
 * through a preview camera. OnShow must run before OnClose, because it turns the camera on and
 * creates the empty close handler that OnClose invokes and then clears. Listeners added through
 * OnClose(UnityAction) run once, at the next close.
 */
using System;
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.coreserver.calls.gachas;
using zaltanix.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;
using UnityEngine.Events;

namespace zaltanix.coreserver.gachas
{
    public class GachaPanel : PopupMenu
    {
        [Inject(Id = "localplayer")] private IGameDynamicModel model;
        [Inject] private IGameStaticModel staticModel;
        private GachaPrizesModel[] prizes;

        /// <summary>
        /// Dispatch table filled in Awake; RESOURCES and CHARACTERS are the only types with a
        /// builder.
        /// </summary>
        private Dictionary<GachaType, Action<GachaPrizesModel>> creationFunctions =
            new Dictionary<GachaType, Action<GachaPrizesModel>>();

        private List<GameObject> iconsCreated = new List<GameObject>();
        private GameObject createdCharacter;

        [Header("UI References")] [SerializeField]
        private RectTransform iconsGrid;

        [SerializeField] private Camera previewCamera;
        [SerializeField] private Transform characterPlaceHolder;
        [SerializeField] private GameObject IconGachaView;
        [SerializeField] private GameObject CharacterGachaView;

        private UnityAction onCloseEvent;

        private void Awake()
        {
            creationFunctions.Add(GachaType.RESOURCES, CreateIconGachaView);
            creationFunctions.Add(GachaType.CHARACTERS, CreateCharacterGachaView);

            // The preview camera stays off until OnShow.
            previewCamera.gameObject.SetActive(false);
        }

        public void Setup(params GachaPrizesModel[] prizes)
        {
            foreach (var prize in prizes)
            {
                // A prize whose Type has no entry makes this lookup throw KeyNotFoundException,
                // which stops the remaining prizes.
                creationFunctions[prize.Type](prize);
            }
        }

        private void CreateIconGachaView(GachaPrizesModel model)
        {
            var gachaView = Zaltanix.Core.Game.Utils.Tools.Instantiate<IconGachaView>(this.IconGachaView);
            gachaView.Setup(model);
            gachaView.transform.SetParent(iconsGrid.transform, false);
            iconsCreated.Add(gachaView.gameObject);
        }

        private void CreateCharacterGachaView(GachaPrizesModel model)
        {
            var gachaView = Zaltanix.Core.Game.Utils.Tools.Instantiate<CharacterGachaView>(this.CharacterGachaView);
            gachaView.Setup(model);
            gachaView.transform.SetParent(characterPlaceHolder, false);


            // Only the latest character view is kept, so after Setup this holds the last
            // CHARACTERS prize.
            createdCharacter = gachaView.gameObject;
        }

        public void OnShow()
        {
            previewCamera.gameObject.SetActive(true);
            onCloseEvent = () => { };
        }

        /// <summary>
        /// Children are detached before Destroy because Destroy takes effect only at the end of the
        /// frame. Detaching removes them from the placeholder and grid layout at once.
        /// </summary>
        public void OnClose()
        {
            previewCamera.gameObject.SetActive(false);
            characterPlaceHolder.DetachChildren();
            Destroy(createdCharacter);

            iconsGrid.GetComponent<GridLayoutGroup>().transform.DetachChildren();
            foreach (GameObject o in iconsCreated)
            {
                Destroy(o);
            }

            // Invoking and then clearing means each listener fires for one close only.
            onCloseEvent();
            onCloseEvent = null;
        }

        /// <summary>
        /// Adds to the handler that OnShow creates. Call it after OnShow, since OnShow replaces the
        /// handler and drops anything added earlier.
        /// </summary>
        public void OnClose(UnityAction onCloseAction)
        {
            onCloseEvent += onCloseAction;
        }
    }
}

/*
 * Shows or hides a preview object and stores the character being previewed.
 */
using UnityEngine;

namespace zaltanix.killshow
{
    public class CharacterPreviewWidget : MonoBehaviour
    {
        public CharacterModel character { get; private set; }
        public bool controlsEnabled { get; private set; }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // Hiding always turns controls off, so EnableControls must be called again after each
            // Show.
            controlsEnabled = false;
            gameObject.SetActive(false);
        }

        public void CreatePreviewCharacter(CharacterModel model)
        {
            // Only stores the model.
            character = model;
        }

        public void EnableControls()
        {
            controlsEnabled = true;
        }
    }
}

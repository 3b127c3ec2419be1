/*
 * Base menu. Show activates the object, marks it visible and sends OnInAnimationStart. Hide sends
 * the out-animation start and finish messages one after the other and then deactivates the object.
 */
using UnityEngine;

namespace zaltanix.ui
{
    public class BasicMenu : MonoBehaviour
    {
        public bool isVisible { get; private set; }

        public virtual void Show()
        {
            gameObject.SetActive(true);
            isVisible = true;
            // SendMessage uses RequireReceiver by default, so Unity logs an error if no component
            // on the object handles this message.
            gameObject.SendMessage("OnInAnimationStart");
        }

        public virtual void Hide()
        {
            // Hiding a menu that is already hidden does nothing. Show has no such guard, so
            // showing a visible menu again sends OnInAnimationStart once more.
            if (!isVisible)
            {
                return;
            }

            isVisible = false;
            gameObject.SendMessage("OnOutAnimationStart");
            gameObject.SendMessage("OnOutAnimationFinish");
            // Deactivation comes last so the out-animation handlers run while the object is still
            // active.
            gameObject.SetActive(false);
        }
    }
}

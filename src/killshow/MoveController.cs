/*
 * Movement data for one frame (direction and speed) and the transforms used for rotation and
 * position, held on a MonoBehaviour.
 */
using UnityEngine;

namespace zaltanix.killshow
{
    public class MoveModel
    {
        public Vector3 moveDirectionThisFrame;
        public float moveSpeedThisFrame;
    }

    public class MoveController : MonoBehaviour
    {
        public MoveModel model = new MoveModel();
        public Transform rotationTransform;
        public Transform cachedTransform;
    }
}

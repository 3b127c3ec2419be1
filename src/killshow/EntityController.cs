/*
 * Unity component holding an entity model; each instance starts with its own empty model.
 */
using UnityEngine;

namespace zaltanix.killshow
{
    public class EntityModel
    {
        public string id;
    }

    public class EntityController : MonoBehaviour
    {
        public EntityModel model = new EntityModel();
    }
}

/*
 * Network snapshot of an entity: hp, move direction and speed, look direction, position and time,
 * plus an empty calculator type passed to NetTimeLine.
 */
using UnityEngine;

namespace zaltanix.killshow
{
    public class NetDataNoAttackEntity
    {
        public float hp;
        public Vector3 moveDirection;
        public float moveSpeed;
        public Vector3 lookDirection;
        public Vector3 position;
        public double time;
    }

    public class NetDataNoAttackEntityCalculator
    {
    }
}

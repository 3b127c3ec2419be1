/*
 * Health data on a MonoBehaviour: the model's current HP is a plain float that GetCurrentValue
 * returns unchanged.
 */
using UnityEngine;

namespace zaltanix.killshow
{
    public class Stat
    {
        public float currentValue;

        public float GetCurrentValue()
        {
            return currentValue;
        }
    }

    public class HealthModel
    {
        public Stat currentHpStat = new Stat();
    }

    public class HealthController : MonoBehaviour
    {
        public HealthModel model = new HealthModel();
    }
}

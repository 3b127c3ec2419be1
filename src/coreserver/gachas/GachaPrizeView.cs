/*
 * Base class for prize views. Subclasses store the model in Setup and then call Show, which runs
 * SetupJson, SetupValue and SetupHighlight in that order.
 */
using zaltanix.coreserver.calls.gachas;
using UnityEngine;

namespace zaltanix.coreserver.gachas
{
    public abstract class GachaPrizeView: MonoBehaviour
    {
        protected GachaPrizesModel model;
        public abstract void Setup(GachaPrizesModel model);
        protected abstract void SetupJson();
        protected abstract void SetupValue();
        protected abstract void SetupHighlight();

        protected void Show()
        {
            SetupJson();
            SetupValue();
            SetupHighlight();
        }
    }
}

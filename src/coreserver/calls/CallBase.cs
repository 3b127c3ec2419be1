/*
 * Base for server calls: public fields form the JSON body, and Call hands the object to the
 * injected engine.
 */
using System;
using Newtonsoft.Json;
using Zaltanix.Core.Game.Server.Engine;
using Zenject;

namespace zaltanix.coreserver.calls
{
    public abstract class CallBase
    {
        /// <summary>
        /// Filled by Zenject, so calls are created through CallFactory. JsonIgnore keeps it out of
        /// the request body.
        /// </summary>
        [Inject] [JsonIgnore] private WebCallJsonEngine _engine;

        [JsonIgnore]
        public virtual string name
        {
            // Defaults to the class name, which becomes the endpoint path; subclasses may override
            // it.
            get { return GetType().Name; }
        }

        public void Call(Action<CallBase> onSuccess, Action<CallBase> onFail)
        {
            _engine.Send(this, onSuccess, onFail);
        }

        public virtual void OnResponse()
        {
        }
    }
}

/*
 * Sends a call object as a JSON HTTP POST and writes the response back into the same object. It
 * then runs the call's OnResponse hook and the success callback. A bad status or any exception
 * goes to the fail callback instead.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Core.Game.Server.Engine
{
    public class WebCallJsonEngine
    {
        private static readonly HttpClient _client = new HttpClient();

        [Inject] private WebCallJsonEngineSettings _settings;

        public void Send(CallBase call, Action<CallBase> onSuccess, Action<CallBase> onFail)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(call), Encoding.UTF8, "application/json");
                // The endpoint is the settings url followed directly by the call's name. .Result
                // blocks until the reply arrives, so both callbacks run before Send returns.
                var response = _client.PostAsync(_settings.url + call.name, content).Result;
                if (!response.IsSuccessStatusCode)
                {
                    onFail(call);
                    return;
                }
                // Response fields overwrite the call's own public fields. This is how results such
                // as prizes reach the caller.
                JsonConvert.PopulateObject(response.Content.ReadAsStringAsync().Result, call);
            }
            catch (Exception)
            {
                onFail(call);
                return;
            }

            // Runs outside the try, so an exception from OnResponse or onSuccess reaches the
            // caller rather than onFail. OnResponse runs first, so model updates happen before the
            // callback.
            call.OnResponse();
            onSuccess(call);
        }
    }
}

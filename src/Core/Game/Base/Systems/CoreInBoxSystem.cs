/*
 * Claims an inbox message through a server call. On success it removes the message from the local
 * player's inbox and passes the returned prizes to the caller; on failure it calls onFail with no
 * arguments.
 */
using System;
using Zaltanix.Core.Game.Base.Model.Inbox;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.inbox;
using Zenject;

namespace Zaltanix.Core.Game.Base.Systems
{
    public class CoreInBoxSystem
    {
        /// <summary>
        /// Resolves to dynamicModel.inbox, as bound by GameInstaller, so claims change the same
        /// inbox the player's dynamic model holds.
        /// </summary>
        [Inject(Id = "localplayer")] public InBoxModel model { get; private set; }
        [Inject] private CallFactory _callFactory;

        public void Claim(Message message, Action<GachaPrizesModel[]> onSuccess, Action onFail)
        {
            CallClaimInBoxMessage call = _callFactory.Create<CallClaimInBoxMessage>();
            call.id = message.id;
            call.Call(
                (CallBase callObject) =>
                {
                    // Removal runs before onSuccess so the callback already sees the updated
                    // inbox. Dictionary.Remove ignores an id that is no longer present.
                    model.messages.Remove(message.id);
                    // Prizes are read from the captured call, which the engine has already filled
                    // from the response JSON.
                    onSuccess(call.prizes);
                },
                (CallBase callObject) => { onFail(); }
            );
        }
    }
}

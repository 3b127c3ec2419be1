using UnityEngine;
using Zenject;

namespace zaltanix.killshow
{
    public class NoAttackEntityObserver : PhotonViewSyncObserver
    {
        public EntityController entityController;
        public MoveController moveController;
        public HealthController healthController;

        [Inject]
        private NetworkSystem _networkSystem;

        /// <summary>
        /// Replaced in Enable by a timeline obtained from the network system, keyed by the entity
        /// model id, and set to null in Disable.
        /// </summary>
        private NetTimeLine<NetDataNoAttackEntity, NetDataNoAttackEntityCalculator> _networkInterpolation = new NetTimeLine<NetDataNoAttackEntity, NetDataNoAttackEntityCalculator>();
        private NetDataNoAttackEntity _dataToSend = new NetDataNoAttackEntity();

        public override void Enable()
        {
            this.isEnabled = true;
            _networkInterpolation = _networkSystem.CreateNoAttackInterpolation(entityController.model.id);
        }

        public override void Disable()
        {
            this.isEnabled = false;
            // The timeline is unregistered before the reference is cleared, so the network system
            // stops holding it once this observer is off.
            _networkSystem.RemoveNoAttackInterpolation(_networkInterpolation);
            _networkInterpolation = null;
        }

        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            // Skipping while disabled also keeps the reading branch from using the timeline after
            // Disable has set it to null.
            if (!isEnabled)
                return;

            if (stream.isWriting)
            {
                // Five values go out in a fixed order (hp, move direction, move speed, look
                // direction, position), and the reading branch must cast them back in the same
                // order and types.
                stream.SendNext(healthController.model.currentHpStat.GetCurrentValue());
                stream.SendNext(moveController.model.moveDirectionThisFrame);
                stream.SendNext(moveController.model.moveSpeedThisFrame);
                stream.SendNext(moveController.rotationTransform.forward);
                stream.SendNext(moveController.cachedTransform.position);
            }
            else
            {
                // The timeline hands out its next sample object, which is filled in place.
                var nextData = _networkInterpolation.GetNextData();

                nextData.hp = (float) stream.ReceiveNext();
                nextData.moveDirection = (Vector3) stream.ReceiveNext();
                nextData.moveSpeed = (float) stream.ReceiveNext();
                nextData.lookDirection = (Vector3) stream.ReceiveNext();
                nextData.position = (Vector3) stream.ReceiveNext();
                // The message's Photon timestamp is stored with the sample.
                nextData.time = info.timestamp;
            }
        }
    }
}

/*
 * Forwards Unity trigger and collision callbacks to a single registered listener, passing 3 for
 * trigger events and 4 for collision events. addEventListener replaces any earlier listener, and
 * no event is forwarded while none is set. Collision callbacks ignore colliders that are
 * CharacterControllers.
 */
using UnityEngine;
using Race;

namespace RaceBase
{
    /// <summary>
    /// 碰撞接收触发器
    /// </summary>
    public class ItemCollisionNotice : MonoBehaviour , IEventNotice
    {
        /// <summary>
        /// 监听器
        /// </summary>
        private IEvent m_recv;

        public void OnStart() { }
        public void addEventListener(IEvent listener)
        {
            this.m_recv = listener;
        }

        public void OnTriggerEnter(Collider c)
        {
            int layer = c.gameObject.layer;
            if ( layer == LayerManager.LAYER_WALL ||
                layer == LayerManager.LAYER_CAR)
            {
                if (this.m_recv == null)
                    return;
                this.m_recv.onStart(3, c);
            }
        }

        /// <summary>
        /// Unlike the other callbacks, exit is forwarded only for layers other than wall and car,
        /// after a debug log.
        /// </summary>
        public void OnTriggerExit(Collider c) {
            int layer = c.gameObject.layer;
            if ( layer == LayerManager.LAYER_WALL ||
                layer == LayerManager.LAYER_CAR)
            {
                return;
            }
          
            Debug.Log("exit Hit a Item");

            if (this.m_recv == null) 
                return;
            this.m_recv.onExit(3, c);
        }

        public void OnCollisionEnter(Collision info)
        {
            if (info.collider is CharacterController)
                return;
            // Only the enter callback checks for a missing collider; stay and exit read its layer
            // directly.
            if (info.collider == null)
                return;
            int layer = info.collider.gameObject.layer;
            // Returns when the layer is neither wall nor car, or when there is no listener, since
            // && binds tighter than ||.
            if (layer != LayerManager.LAYER_WALL && layer != LayerManager.LAYER_CAR || this.m_recv == null)
                return;
            this.m_recv.onStart(4, info);
        }

        public void OnCollisionStay(Collision info) {
            if (info.collider is CharacterController)
                return;
            int layer = info.collider.gameObject.layer;
            if ( layer == LayerManager.LAYER_WALL ||
                layer == LayerManager.LAYER_CAR)
            {
                if (this.m_recv == null)
                    return;
                this.m_recv.onEvent(4, info);
            }
        }

        public void OnCollisionExit(Collision info)
        {
            if (info.collider is CharacterController)
                return;
            int layer = info.collider.gameObject.layer;
            if (layer != LayerManager.LAYER_WALL && layer != LayerManager.LAYER_CAR || this.m_recv == null)
                return;
            this.m_recv.onExit(4, info);
        }
    }
}

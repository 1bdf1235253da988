/*
 * Forwards a car's physics callbacks to one registered Race.IEvent. Trigger enter and exit from
 * anything except wall and car layers are sent as type 3. Collisions with wall or car layers are
 * sent as type 4 on enter, stay and exit. Nothing is sent before addEventListener.
 */
using UnityEngine;
using RaceBase;

namespace RaceBase
{
    /** 赛车碰撞监听 */
    public class CarCollisionNotice : MonoBehaviour, Race.IEventNotice
    {
        private const int ET_TRIGGER = 3;
        private const int ET_COLLISION = 4;

        private Race.IEvent m_recv;
        
        public void OnStart()
        {
        }
        
        public void addEventListener(Race.IEvent listener)
        {
            // A second call replaces the previous listener, since only one is held.
            m_recv = listener;
        }

        public void OnTriggerEnter(Collider c)
        {
			int ly = c.gameObject.layer;
			if(ly == Race.LayerManager.LAYER_WALL || ly == Race.LayerManager.LAYER_CAR)
				return;
            if (m_recv != null)
                m_recv.onStart(ET_TRIGGER, c);
        }

        public void OnTriggerExit(Collider c)
        {
			int ly = c.gameObject.layer;
			if(ly == Race.LayerManager.LAYER_WALL || ly == Race.LayerManager.LAYER_CAR)
				return;
            if (m_recv != null)
                m_recv.onExit(ET_TRIGGER, c);
        }

        public void OnCollisionEnter(Collision info)
        {
			// CharacterController contacts are ignored. On enter, a missing collider is ignored as
			// well.
			if(info.collider is CharacterController) return;
			if(info.collider == null) return;
			int ly = info.collider.gameObject.layer;
			if(ly == Race.LayerManager.LAYER_WALL || ly == Race.LayerManager.LAYER_CAR){
				if (m_recv != null)
					m_recv.onStart(ET_COLLISION, info);
			}
        }

        public void OnCollisionStay(Collision info)
        {
			if(info.collider is CharacterController) return;
			int ly = info.collider.gameObject.layer;
			if(ly == Race.LayerManager.LAYER_WALL || ly == Race.LayerManager.LAYER_CAR){
				if (m_recv != null)
	                 m_recv.onEvent(ET_COLLISION, info);
			}
        }

        public void OnCollisionExit(Collision info)
        {
			if(info.collider is CharacterController) return;
			int ly = info.collider.gameObject.layer;
			if(ly == Race.LayerManager.LAYER_WALL || ly == Race.LayerManager.LAYER_CAR){
				if (m_recv != null)
					m_recv.onExit(ET_COLLISION, info);
			}
        }
    }
}

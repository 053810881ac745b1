/*
 * Marks a trigger zone that reports when ships enter or leave it. Start moves the zone onto
 * World.PORT_LAYER, and each hook sends this transform upwards as RestrictAreaEnter or
 * RestrictAreaExit, which ShipAI receives.
 */
using UnityEngine;


	public class RestrictArea : MonoBehaviour
	{
		public RestrictArea() : base() { }
	
		private void Start()
		{
			this.gameObject.layer = World.PORT_LAYER;
			this.useGUILayout = false;
		}
	
		protected void OnTargetEnter(Target tar)
		{
			tar.SendMessageUpwards("RestrictAreaEnter", this.transform, SendMessageOptions.DontRequireReceiver);
		}
	
		protected void OnTargetExit(Target tar)
		{
			tar.SendMessageUpwards("RestrictAreaExit", this.transform, SendMessageOptions.DontRequireReceiver);
		}
		
		private void OnTriggerEnter(Collider collider)
		{
			// Only solid colliders count, so other trigger volumes overlapping the zone send
			// nothing.
			if (!collider.isTrigger)
			{
				collider.SendMessageUpwards("RestrictAreaEnter", this.transform, SendMessageOptions.DontRequireReceiver);
			}
		}
	
		private void OnTriggerExit(Collider collider)
		{
			if (!collider.isTrigger)
			{
				collider.SendMessageUpwards("RestrictAreaExit", this.transform, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

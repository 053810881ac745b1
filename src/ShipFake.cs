/*
 * Shows a copy of a Ship's model that only bobs and rolls in place. Start clones shipSource.model
 * under this object, adds a y-flipped mirror clone and renames the object after the source title.
 * Update animates only while isVisible is set by the visibility callbacks.
 */
using System;
using UnityEngine;


	public class ShipFake : MonoBehaviour
	{
		public Ship shipSource;
		private Transform myTransform;
		private GameObject model;
		private Transform modelTransform;
		private Transform mirrorTransform;
		private bool isVisible;
	
		public ShipFake() : base() { }
	
		private void Start()
		{
			this.useGUILayout = false;
			this.myTransform = this.transform;
			this.model = (GameObject)UnityEngine.Object.Instantiate(this.shipSource.model);
			this.modelTransform = this.model.transform;
			this.modelTransform.parent = this.myTransform;
			this.modelTransform.localPosition = Vector3.zero;
			this.modelTransform.localRotation = Quaternion.identity;
			RenderedListener.Add(this.modelTransform, this, null);
			// Clones the already-made copy, not the source prefab.
			GameObject mirror = (GameObject)UnityEngine.Object.Instantiate(this.model);
			this.mirrorTransform = mirror.transform;
			this.mirrorTransform.parent = this.modelTransform.parent;
			this.mirrorTransform.position = this.modelTransform.position;
			this.mirrorTransform.localScale = Vector3.Scale(this.mirrorTransform.localScale, new Vector3(1f, -1f, 1f));
			base.gameObject.name = "Ship " + this.shipSource.title + "(FAKE)";
		}
		
		private void Update()
		{
			if (this.isVisible)
			{
				// Phase runs at half the rate of Ship.stopAction, so the bob is slower; x gives
				// each copy its own phase.
				float angle = (Time.timeSinceLevelLoad + this.myTransform.position.x) * 0.5f;
				Vector3 position = this.myTransform.position;
				position.y = Mathf.Sin(angle) * 0.05f;
				this.myTransform.position = position;
				float roll = Mathf.Cos(angle) * 5f;
				Quaternion quaternion = Quaternion.AngleAxis(roll, Vector3.forward);
				this.modelTransform.localRotation = quaternion;
				// Keeps the mirror at the model's position reflected across y = 0.
				Vector3 mirrorPosition = this.modelTransform.position;
				mirrorPosition.y = -mirrorPosition.y;
				this.mirrorTransform.position = mirrorPosition;
				quaternion.z = -quaternion.z;
				this.mirrorTransform.localRotation = quaternion;
			}
		}
		
		private void OnBecameVisible()
		{
			this.isVisible = true;
		}
		
		private void OnBecameInvisible()
		{
			this.isVisible = false;
		}
	}

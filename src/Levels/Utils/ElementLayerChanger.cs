/*
 * Moves this object and all its children between layers: a camera-ignore layer, an enable layer
 * from the inspector, or the layer it started with. Being triggered switches it to the enable
 * layer.
 */
namespace Levels.Utils {
	using System;
	using UnityEngine;
	
	public class ElementLayerChanger : MonoBehaviour, Triggers.ITrigerable {
		
		[SerializeField()]
		private LayerMask EnableLayer;
		
		private Nullable<int> _originLayer;
		
		private int originLayer {
			get {
				if ((this._originLayer.HasValue == false)) {
					this._originLayer = this.gameObject.layer;
				}
				return this._originLayer.Value;
			}
		}
		
		/// <summary>
		/// Records the starting layer before any change, so RestoreElement returns to it.
		/// </summary>
		private void Awake() {
			this._originLayer = this.gameObject.layer;
		}
		
		public void SetLayer(int layerValue) {
			GameObjectUtils.SetLayerRecursively(this.gameObject, layerValue);
		}
		
		public void DisableElement() {
			this.SetLayer(Configs.LayerConfig.Instance.CameraIgnoreLayerIndex);
		}
		
		/// <summary>
		/// Turns the single-bit mask into a layer index by base-2 log, so a mask of 256 selects
		/// layer 8.
		/// </summary>
		public void EnableElement() {
			this.SetLayer(Mathf.RoundToInt(Mathf.Log(this.EnableLayer.value, 2)));
		}
		
		public void RestoreElement() {
			this.SetLayer(this.originLayer);
		}
		
		public void TriggerMe(Triggers.Trigger trigger) {
			this.EnableElement();
		}
	}
}

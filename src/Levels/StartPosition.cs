/*
 * Marks where the hero starts in a level and carries the audio start time and delay set in the
 * inspector. It can also copy an optional camera pose onto the global camera holder.
 */
namespace Levels {
	using UnityEngine;
	
	public class StartPosition : MonoBehaviour {
		
		public Transform CameraTransform;
		
		[SerializeField()]
		private float audioTime;
		
		[SerializeField()]
		private float audioDelay;
		
		public float AudioTime {
			get {
				return this.audioTime;
			}
		}
		
		public float AudioDelay {
			get {
				return this.audioDelay;
			}
		}
		
		public Vector3 HeroPos {
			get {
				return this.transform.position;
			}
		}
		
		/// <summary>
		/// Copies local scale onto the holder's scale container and world rotation onto its rotator
		/// container. Without a CameraTransform the camera stays as it is.
		/// </summary>
		public void SetUpCamera() {
			if ((this.CameraTransform != null)) {
				CameraHolder.INSTANCE.ScaleContainer.transform.localScale = this.CameraTransform.localScale;
				CameraHolder.INSTANCE.RotatorContainer.transform.rotation = this.CameraTransform.rotation;
			}
		}
	}
}

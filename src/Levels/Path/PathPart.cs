/*
 * Describes one timed segment of the hero's route and turns a play time into positions for the
 * hero and for the point it looks at. Progress runs from 0 at the start time towards 1 at the end
 * time, is shifted by an optional resume offset, and is not capped above 1. Movement follows
 * posBezier when one is assigned. Otherwise it follows a straight line from StartPosition, and
 * PathTypeUtils decides whether the part stays in place or goes straight to its end. Results can
 * be snapped onto ground by a downward raycast. The Refresh methods set up names, hints, body
 * visibility and a recoloured wrong-path clone from a parent PathController.
 */
namespace Levels.Path {
	using System;
	using UnityEngine;
	using UnityEngine.Events;
	
	public class PathPart : MonoBehaviour {
		
		public PathPart nextPath;
		
		public PathPart ommitedPath;
		
		public PathPart wrongPath;
		
		public UnityEngine.Events.UnityEvent OnStarted;
		
		public int TapIndex;
		
		[SerializeField()]
		private Animations.TransformAnimatorController[] onStartAnimators;
		
		[SerializeField()]
		private Transform EndPos;
		
		[SerializeField()]
		private bool requireTap = true;
		
		[SerializeField()]
		private float StartTime;
		
		[SerializeField()]
		private float _heroLookAtMultipler = 1;
		
		[SerializeField()]
		private float Endtime;
		
		[SerializeField()]
		private float _maxPathChangeDuration = 0.3F;
		
		[SerializeField()]
		private PathPart.OutOfWayType outOfWayType;
		
		[SerializeField()]
		private PathType _pathType;
		
		[SerializeField()]
		private BezierPath posBezier;
		
		[SerializeField()]
		private BezierPath lookAtBezier;
		
		[SerializeField()]
		private Sprite _hintSprite;
		
		[SerializeField()]
		private bool UseRaycastToCheckGround;
		
		/// <summary>
		/// Cached on first read. Later changes to EndPos or to the times do not update it.
		/// </summary>
		private Nullable<Vector3> _outOfWayVector;
		
		private float progress;
		
		private Ray groundCheckRay = new Ray(Vector3.zero, Vector3.down);
		
		private RaycastHit groundCheckResult;
		
		private Vector3 _startPos;
		
		private Vector3 _startLocalPos;
		
		[SerializeField()]
		private PathWrongTapBehaviour _pathWrongTapBehaviour;
		
		/// <summary>
		/// Set by SetPathTime so that progress restarts from the moment play resumed, not from
		/// StartTime.
		/// </summary>
		private float pathTimeOffset;
		
		public Transform pathBody;
		
		/// <summary>
		/// Lifts StartPosition half a unit above this transform.
		/// </summary>
		private Vector3 startPosOffset = new Vector3(0F, 0.5F, 0F);
		
		public float LookAtTimeOffset = 0.2F;
		
		public float HeroLookAtMultipler {
			get {
				return this._heroLookAtMultipler;
			}
		}
		
		public float MaxPathChangeDuration {
			get {
				return this._maxPathChangeDuration;
			}
		}
		
		public Sprite hintSprite {
			get {
				return this._hintSprite;
			}
		}
		
		public PathWrongTapBehaviour pathWrongTapBehaviour {
			get {
				return this._pathWrongTapBehaviour;
			}
		}
		
		public bool ControlledByBezier {
			get {
				return (this.posBezier != null);
			}
		}
		
		public PathType pathType {
			get {
				return this._pathType;
			}
			set {
				this._pathType = value;
			}
		}
		
		/// <summary>
		/// Reports whether the following part needs a tap, not this one. A part with no nextPath
		/// never requires one.
		/// </summary>
		public bool RequireTap {
			get {
				if ((this.nextPath == null)) {
					return false;
				}
				return this.nextPath.requireTap;
			}
		}
		
		/// <summary>
		/// For StartToEnd this is the start-to-end displacement per second of path time: a 6-unit
		/// offset over 2 seconds gives 3 units per second. For StartToEndNextPath it copies the
		/// next part's vector, or zero when there is none.
		/// </summary>
		public Vector3 outOfWayVector {
			get {
				if ((this.outOfWayType == PathPart.OutOfWayType.StartToEnd)) {
					if ((this._outOfWayVector.HasValue == false)) {
						Vector3 dir = (this.EndPos.position - this.transform.position);
						float scale = (1F / this.PathDuration);
						dir.Scale(new Vector3(scale, scale, scale));
						this._outOfWayVector = dir;
					}
				}
				else {
					if ((this.outOfWayType == PathPart.OutOfWayType.StartToEndNextPath)) {
						if ((this._outOfWayVector.HasValue == false)) {
							if ((this.nextPath != null)) {
								this._outOfWayVector = this.nextPath.outOfWayVector;
							}
							else {
								this._outOfWayVector = Vector3.zero;
							}
						}
					}
				}
				return this._outOfWayVector.Value;
			}
		}
		
		public Vector3 StartPosition {
			get {
				return (this.transform.position + this.startPosOffset);
			}
		}
		
		/// <summary>
		/// Non-moving types end where they start, so EndPos is ignored for them.
		/// </summary>
		public Vector3 EndPosition {
			get {
				if (PathTypeUtils.IsNotMovingPath(this.pathType)) {
					return this.StartPosition;
				}
				return this.EndPos.position;
			}
		}
		
		/// <summary>
		/// For non-moving types this is StartPosition expressed in this transform's local space.
		/// </summary>
		public Vector3 EndPositionLocal {
			get {
				if (PathTypeUtils.IsNotMovingPath(this.pathType)) {
					return this.transform.InverseTransformPoint(this.StartPosition);
				}
				return this.EndPos.localPosition;
			}
		}
		
		public float PathDuration {
			get {
				return (this.PathEndTime - this.PathStartTime);
			}
		}
		
		public float PathStartTime {
			get {
				return this.StartTime;
			}
		}
		
		/// <summary>
		/// Uses EndPos's local z only, so sideways or vertical offsets don't count.
		/// </summary>
		public float Distance {
			get {
				if (PathTypeUtils.IsNotMovingPath(this.pathType)) {
					return 0;
				}
				return this.EndPos.localPosition.z;
			}
		}
		
		public float PathEndTime {
			get {
				return this.Endtime;
			}
		}
		
		public void SetStartTime(float time) {
			this.StartTime = time;
		}
		
		public void SetEndTime(float time) {
			this.Endtime = time;
		}
		
		public void SetStartPos(Vector3 startPos) {
			this._startPos = startPos;
			this._startLocalPos = this.transform.InverseTransformPoint(this._startPos);
		}
		
		/// <summary>
		/// For example, StartTime 2 and time 3 give an offset of 1, so CalculatePathProgress(4)
		/// returns 1 / (4 - 1) ≈ 0.33 for a 2–6 part.
		/// </summary>
		public void SetPathTime(float time) {
			this.pathTimeOffset = (time - this.StartTime);
		}
		
		public void RefreshFromEditor() {
			Path.PathController pc = this.GetComponentInParent<Path.PathController>();
			if ((pc != null)) {
				RefreshHintSprite();
				RefreshWrongPathBehaviour(pc);
				RefreshName();
			}
			RefreshBodyState();
		}
		
		/// <summary>
		/// JumpToWrongPath ensures a clone of this part exists under the controller's container,
		/// gives it the wrong-path material, and links it back to this part. The other two
		/// behaviours destroy any existing clone immediately.
		/// </summary>
		public void RefreshWrongPathBehaviour(Path.PathController pc) {
			switch (this.pathWrongTapBehaviour) {
				case PathWrongTapBehaviour.JumpToWrongPath:
					if ((this.wrongPath == null)) {
						// The clone is made while wrongPath is still null, so its own wrongPath
						// starts empty and is then pointed back here.
						this.wrongPath = GameObject.Instantiate(this.gameObject).GetComponent<Levels.Path.PathPart>();
						this.wrongPath.transform.SetParent(pc.wrongPathsContainer);
						this.wrongPath.transform.position = this.transform.position;
					}
					foreach (MeshRenderer mesh in this.wrongPath.GetComponentsInChildren<MeshRenderer>()) {
						mesh.sharedMaterial = pc.wrongPathMat;
					}
					this.wrongPath.wrongPath = this;
					break;
				case PathWrongTapBehaviour.JumpToOmmitedPath:
				case PathWrongTapBehaviour.SimulateToNextPath:
					if ((this.wrongPath != null)) {
						GameObject.DestroyImmediate(this.wrongPath.gameObject);
					}
					break;
			}
		}
		
		public void RefreshBodyState() {
			this.pathBody.gameObject.SetActive(true);
			if (PathTypeUtils.IsNotMovingPath(pathType)) {
				this.pathBody.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// The custom format drops a leading zero, so a Turn part starting at 12.5 is named "Turn
		/// 12.5".
		/// </summary>
		public void RefreshName() {
			string timeStr = this.PathStartTime.ToString("##.###");
			this.gameObject.name = (this.pathType.ToString() + (" " + timeStr));
		}
		
		/// <summary>
		/// The hint shows the next part's type. For a Turn, a negative signed angle about the up
		/// axis between the two forward vectors selects the left-facing sprite instead of the
		/// right-facing one.
		/// </summary>
		public void RefreshHintSprite() {
			if ((this.nextPath != null)) {
				this._hintSprite = Configs.HintsConfig.GetSprite(this.nextPath.pathType, Vector3.right);
				if ((pathType == Levels.Path.PathType.Turn)) {
					float azimuthAngle = Vector3.SignedAngle(this.transform.forward, this.nextPath.transform.forward, Vector3.up);
					if ((azimuthAngle < 0)) {
						this._hintSprite = Configs.HintsConfig.GetSprite(this.nextPath.pathType, Vector3.left);
					}
				}
			}
		}
		
		/// <summary>
		/// Example: StartTime 2, Endtime 6, no offset, time 4 gives 2 / 4 = 0.5. Times before the
		/// start return 0, and times past the end return values above 1.
		/// </summary>
		public float CalculatePathProgress(float time) {
			float progress = (time - (PathStartTime + pathTimeOffset));
			float res = 0;
			if ((progress > 0)) {
				res = (progress / (this.PathDuration - this.pathTimeOffset));
			}
			return res;
		}
		
		/// <summary>
		/// A lookAtBezier is sampled at the current progress. Otherwise the target is sampled
		/// LookAtTimeOffset seconds ahead, either on posBezier or on the straight line towards
		/// EndPos.position.
		/// </summary>
		public Vector3 GetLookAtPos(float time) {
			if ((this.lookAtBezier != null)) {
				float localProgress = this.CalculatePathProgress(time);
				return this.lookAtBezier.GetPositionByTime(localProgress);
			}
			float progress = this.CalculatePathProgress((time + this.LookAtTimeOffset));
			if ((this.posBezier != null)) {
				return this.posBezier.GetPositionByTime(progress);
			}
			if (((this.pathType == PathType.Ending) 
						&& (progress >= 1))) {
				progress = 1;
			}
			// Two-point types look at their end point for the whole part.
			if ((PathTypeUtils.IsTwoPointsPath(pathType) 
						&& (progress < 1))) {
				progress = 1;
			}
			Vector3 dir = (this.EndPos.position - this.StartPosition);
			dir.Scale(new Vector3(progress, progress, progress));
			return this.PhysicPosition((this.StartPosition + dir));
		}
		
		/// <summary>
		/// Returns the next position rather than the target itself. It moves currentPos by the
		/// fraction deltaTime / restTime of the gap, where restTime is the time left until the
		/// target's moment.
		/// </summary>
		public Vector3 GetPosition(Vector3 currentPos, float time) {
			Vector3 targetPos = this.StartPosition;
			float progress = this.CalculatePathProgress(time);
			float restTime = 0F;
			if ((this.posBezier != null)) {
				targetPos = this.posBezier.GetPositionByTime(progress);
			}
			else {
				if (((this.pathType == PathType.Ending) 
							&& (progress >= 1))) {
					progress = 1;
				}
				// Progress below 1 is forced to 1, so these types aim at their end point from the
				// start and ease towards it over the remaining time.
				if ((PathTypeUtils.IsTwoPointsPath(pathType) 
							&& (progress < 1))) {
					progress = 1;
				}
				Vector3 dir = (this.EndPosition - this.StartPosition);
				dir.Scale(new Vector3(progress, progress, progress));
				targetPos = (this.StartPosition + dir);
			}
			// On a plain linear part the target's moment equals time, so restTime becomes 0 and is
			// raised to deltaTime, which jumps fully to the target. With progress forced to 1,
			// time 4 and Endtime 6 give restTime 2.
			restTime = Mathf.Abs(((Mathf.LerpUnclamped(this.StartTime, this.Endtime, progress) - time)));
			if ((restTime <= Time.deltaTime)) {
				restTime = Time.deltaTime;
			}
			Vector3 res = (targetPos - currentPos);
			// Continuing that example, a deltaTime of 0.02 gives a scale of 0.01, so the hero
			// covers 1% of the remaining gap this frame.
			float resultScale = ((1F / restTime) * Time.deltaTime);
			res.Scale(new Vector3(resultScale, resultScale, resultScale));
			return this.PhysicPosition((currentPos + res));
		}
		
		/// <summary>
		/// Casts down from pos itself for up to 20 units on the ground layer. Only y is replaced,
		/// so ground above pos or farther than 20 units leaves pos unchanged.
		/// </summary>
		public Vector3 PhysicPosition(Vector3 pos) {
			if (UseRaycastToCheckGround) {
				this.groundCheckRay.origin = pos;
				if (Physics.Raycast(this.groundCheckRay, out this.groundCheckResult, 20F, Configs.LayerConfig.Instance.GroundLayer)) {
					pos.y = this.groundCheckResult.point.y;
				}
			}
			return pos;
		}
		
		private enum OutOfWayType {
			
			StartToEnd,
			
			StartToEndNextPath,
		}
	}
}

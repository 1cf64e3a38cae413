/*
 * Tracks a level's chain of PathPart children and answers which part is active at a given time or
 * index. The parts are gathered once, in hierarchy order, and cached; the tap count is also worked
 * out once, so parts that are added or retimed afterwards are not seen.
 */
namespace Levels.Path {
	using System;
	using UnityEngine;
	
	public class PathController : MonoBehaviour {
		
		public Transform wrongPathsContainer;
		
		public Material wrongPathMat;
		
		private Nullable<int> pathTapCount;
		
		private PathPart[] _paths;
		
		private PathPart[] paths {
			get {
				if ((this._paths == null)) {
					this._paths = this.GetComponentsInChildren<PathPart>();
				}
				return this._paths;
			}
		}
		
		/// <summary>
		/// Counts the parts whose RequireTap is set, meaning their next part needs a tap. For
		/// example, three parts with two tapping successors give 2.
		/// </summary>
		public int PathTapCount {
			get {
				if ((this.pathTapCount.HasValue == false)) {
					this.pathTapCount = 0;
					for (int i = 0; (i 
								< this.paths.Length); i = (i + 1)) {
						this.pathTapCount = (this.pathTapCount + (this.paths[i].RequireTap ? 1 : 0));
					}
				}
				return this.pathTapCount.Value;
			}
		}
		
		/// <summary>
		/// Start time is inclusive and end time exclusive. The first match in array order wins, and
		/// null means no part covers the time.
		/// </summary>
		public PathPart GetPathAtTime(float time) {
			for (int i = 0; (i < this.paths.Length); i = (i + 1)) {
				if (((time < this.paths[i].PathEndTime) 
							&& (time >= this.paths[i].PathStartTime))) {
					return this.paths[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// Unlike GetPathAtTime, this falls back to the last index when no part covers the time.
		/// </summary>
		public int GetPathIndexAtTime(float time) {
			for (int i = 0; (i < this.paths.Length); i = (i + 1)) {
				if (((time < this.paths[i].PathEndTime) 
							&& (time >= this.paths[i].PathStartTime))) {
					return i;
				}
			}
			return (this.paths.Length - 1);
		}
		
		public PathPart GetPathAtIndex(int index) {
			if ((index < this.paths.Length)) {
				return this.paths[index];
			}
			return this.paths[(this.paths.Length - 1)];
		}
	}
}

/*
 * Sorts PathType values into three sets: types that use a light indicator, types whose position
 * does not move, and types that PathPart sends straight to their end point. Any other type returns
 * false.
 */
namespace Levels.Path {
	
	public class PathTypeUtils {
		
		public static bool UseLightIndicator(PathType type) {
			switch (type) {
				case PathType.Stop:
				case PathType.Ready:
				case PathType.Go:
				case PathType.Stoped:
					return true;
			}
			return false;
		}
		
		public static bool IsNotMovingPath(PathType type) {
			switch (type) {
				case PathType.Ready:
				case PathType.Stoped:
				case PathType.Stop:
					return true;
			}
			return false;
		}
		
		public static bool IsTwoPointsPath(PathType type) {
			switch (type) {
				case PathType.Turn:
				case PathType.Stop:
				case PathType.Ready:
				case PathType.Stoped:
					return true;
			}
			return false;
		}
	}
}

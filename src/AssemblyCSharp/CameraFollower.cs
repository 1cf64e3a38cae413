/*
 * Two camera components. CameraFollower moves a child camera through UpdateTime. When a bezier
 * path is set during gameplay, it places the camera on the path at the given time plus
 * bezierTimeOffset. With no path, it eases the holder toward Target plus OffsetPos. In both cases
 * it turns the camera gradually toward Target. GenerateBezierPath builds that path from the
 * level's path parts, and ResetElement restores the local pose that InitElement recorded.
 * MenuCamera listens for game-state changes while enabled and tweens its local position, rotation
 * and scale to the first preset that matches the new state.
 */
using Levels;
using Levels.Elements;
using Levels.Path;
using DG.Tweening;
using UnityEngine;

namespace AssemblyCSharp
{
    public class CameraFollower : CameraHolder, Levels.Elements.IElement
    {
        public float rotSpeed = 5f;

        private Camera _cam;

        /// <summary>
        /// Finds the child Camera on first use and caches it; if none is found, the field stays
        /// null and the lookup is repeated on the next access.
        /// </summary>
        private Camera cam
        {
            get
            {
                if (_cam == null)
                {
                    _cam = GetComponentInChildren<Camera>();
                }
                return _cam;
            }
        }

        public BezierPath bezierPath;
        public Transform Target;
        public float Speed;
        public bool CheaseTargetRotation;
        private Vector3 camLocalPosInit;
        private Quaternion camLocalRotInit;
        private Quaternion tmpRot;
        public Vector3 BezierPathOffset;
        public float bezierTimeOffset;



        #region IElement

        public void LevelPaused()
        {
        }

        public void LevelResumed()
        {
        }

        public void StartElement(float time)
        {
        }

        public void StopElement()
        {
        }

        public void ResetElement()
        {
            // Depends on InitElement having run first; otherwise the fields still hold their
            // default values.
            cam.transform.localPosition = camLocalPosInit;
            cam.transform.localRotation = camLocalRotInit;
        }

        public void InitElement(LevelBase level)
        {
            camLocalPosInit = cam.transform.localPosition;
            camLocalRotInit = cam.transform.localRotation;
        }


        #endregion

        public void UpdateTime(float time)
        {
            // When a path is set but the state is not GAMEPLAY, neither branch runs and the camera
            // is left where it is.
            if (bezierPath != null && GameController.Instance.CurrentGameState == GameState.GAMEPLAY)
            {

                cam.transform.position = bezierPath.GetPositionByTime(time + bezierTimeOffset);
                tmpRot = cam.transform.rotation;
                cam.transform.LookAt(Target);
                // Lerp factor example: deltaTime 0.02 with rotSpeed 5 gives 0.1, so the camera
                // turns a tenth of the way toward facing Target this call.
                cam.transform.rotation = Quaternion.Lerp(tmpRot, cam.transform.rotation, Time.deltaTime * rotSpeed);
            }
            else
                if (bezierPath == null)
                {
                    // This branch moves the holder's own transform, not the camera, and eases it
                    // by Speed in the same way rotation is eased by rotSpeed.
                    transform.position = Vector3.Lerp(transform.position, Target.position + OffsetPos, Time.deltaTime * Speed);
                    tmpRot = cam.transform.rotation;
                    cam.transform.LookAt(Target);
                    cam.transform.rotation = Quaternion.Lerp(tmpRot, cam.transform.rotation, Time.deltaTime * rotSpeed);
                }
        }

        public void LevelExited()
        {
        }

        public void GenerateBezierPath()
        {
            if (bezierPath != null)
            {
                // Rebuilds the path from scratch, with one point per PathPart in child order, each
                // timed by that part's PathStartTime.
                bezierPath.points.Clear();
                var path = GetComponentInParent<LevelBase>().GetComponentInChildren<PathController>();
                var pathParts = path.GetComponentsInChildren<PathPart>();
                BezierPath.PathPoint point = null;
                for (int i = 0; i < pathParts.Length; i++)
                {
                    point = new BezierPath.PathPoint(bezierPath);
                    point.p1 = pathParts[i].StartPosition + BezierPathOffset;
                    point.pointTime = pathParts[i].PathStartTime;
                    bezierPath.points.Add(point);
                }

                Vector3 modifyScale = new Vector3(0.5f, 0.5f, 0.5f);
                Vector3 hScale = Vector3.zero;
                // Each handle is half the vector to the next point, so points at (0,0,0) and
                // (4,2,0) give h1 (2,1,0); the last point keeps its handle from construction.
                for (int i = 0; i < bezierPath.points.Count - 1; i++)
                {

                    hScale = bezierPath.points[i + 1].p1 - bezierPath.points[i].p1;
                    hScale.Scale(modifyScale);
                    bezierPath.points[i].h1 = hScale;
                }
            }
        }

        public void SetStartValues()
        {
            if (bezierPath != null)
            {
                // Needs at least one path point, so an empty list makes this index fail.
                Vector3 tmpPos = bezierPath.points[0].p1;
                cam.transform.rotation = Quaternion.LookRotation(Target.position - tmpPos);
                cam.transform.position = tmpPos;
            }
        }
    }

}

namespace Utils.Camera
{
    public class MenuCamera : CameraHolder
    {
        /// <summary>
        /// One camera preset per game state; camTransform supplies the target pose, and Duration
        /// and ease shape the tween.
        /// </summary>
        [System.Serializable]
        public struct GameStateCameraSetting
        {
            public GameState gameState;
            public Transform camTransform;
            public float Duration;
            public Ease ease;
        }

        public GameStateCameraSetting[] camSettings;


        /// <summary>
        /// Subscribes on enable and unsubscribes on disable, so a disabled camera does not react to
        /// state changes.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            InitListeners();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ReleaseListeners();
        }

        private void InitListeners()
        {
            GameController.Instance.OnGameStateChangedEvent += GameStateChanged;
        }

        private void ReleaseListeners()
        {
            GameController.Instance.OnGameStateChangedEvent -= GameStateChanged;
        }

        private void GameStateChanged(GameState state, object[] args)
        {
            // Only the first matching preset is used because of the break; if no preset matches,
            // the camera stays where it is.
            for (int i = 0; i < camSettings.Length; i++)
            {
                if (camSettings[i].gameState == state)
                {
                    AnimateLocalPos(camSettings[i].camTransform.localPosition, camSettings[i].Duration, camSettings[i].ease);
                    // The rotation target comes from the preset's world rotation, while position
                    // and scale use local values.
                    AnimateRotation(camSettings[i].camTransform.rotation.eulerAngles, camSettings[i].Duration, ease: camSettings[i].ease);
                    AnimateScale(camSettings[i].camTransform.localScale, camSettings[i].Duration, camSettings[i].ease);
                    break;
                }
            }
        }
    }
}

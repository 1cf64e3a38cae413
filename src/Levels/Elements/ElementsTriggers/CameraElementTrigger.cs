using DG.Tweening;
using UnityEngine;

namespace Levels.Elements.ElementsTriggers
{
    // At its time, turns and scales the active camera's view.
    public class CameraElementTrigger : TimeTrigger
    {
        public Vector3 rotation;

        public float rotationDuration;

        public Ease rotationEase;

        public Vector3 scale;

        public float scaleDuration;

        public Ease scaleEase;

        protected override void TriggeredThisFrame()
        {
            CameraHolder.INSTANCE.AnimateRotation(rotation, rotationDuration, rotationEase);
            CameraHolder.INSTANCE.AnimateScale(scale, scaleDuration, scaleEase);
        }
    }
}

using UnityEngine;

namespace Levels.Elements
{
    // An element that fires once when the gameplay time reaches its TriggerTime.
    public class TimeTrigger : MonoBehaviour, IElement
    {
        public float TriggerTime;

        public bool IsTriggered { get; private set; }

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

        public virtual void ResetElement()
        {
            IsTriggered = false;
        }

        public virtual void InitElement(LevelBase level)
        {
        }

        public virtual void UpdateTime(float time)
        {
            if (!IsTriggered && time >= TriggerTime)
            {
                IsTriggered = true;
                TriggeredThisFrame();
            }
        }

        public void LevelExited()
        {
        }

        protected virtual void TriggeredThisFrame()
        {
        }
    }
}

using System;
using UnityEngine;

namespace Utils
{
    // A vector animated from one value to another over a duration, each time it is played.
    [Serializable]
    public class AnimatedVector3
    {
        public Vector3 from;

        public Vector3 to;

        public float duration;

        private float time;

        private bool playing;

        public void Init()
        {
            time = 0;
            playing = false;
        }

        public void Play(bool restart)
        {
            if (restart || !playing)
            {
                time = 0;
            }
            playing = true;
        }

        // True while it animates, with the value at this moment.
        public bool Evaluate(float deltaTime, ref Vector3 value)
        {
            if (!playing)
            {
                return false;
            }
            time += deltaTime;
            float progress = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
            value = Vector3.Lerp(from, to, progress);
            playing = progress < 1;
            return true;
        }
    }
}

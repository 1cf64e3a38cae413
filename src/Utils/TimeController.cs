using UnityEngine;

namespace Utils
{
    // The gameplay clock the level runs on.
    public class TimeController
    {
        private static TimeController _instance;

        public static TimeController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TimeController();
                }
                return _instance;
            }
        }

        public float GamePlayTime { get; private set; }

        public bool IsPlaying { get; private set; }

        public void Play(float time)
        {
            GamePlayTime = time;
            IsPlaying = true;
        }

        public void Advance()
        {
            if (IsPlaying)
            {
                GamePlayTime += Time.deltaTime;
            }
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Resume()
        {
            IsPlaying = true;
        }
    }
}

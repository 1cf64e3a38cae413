using DG.Tweening;
using UnityEngine;

namespace Audio
{
    // The level's audio sources, played, paused and faded together.
    public class AudioSources : MonoBehaviour
    {
        private float volume = 1;

        private Tween fadeTween;

        public delegate void FadeCompleted();

        private AudioSource[] sources
        {
            get { return GetComponentsInChildren<AudioSource>(); }
        }

        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                foreach (AudioSource source in sources)
                {
                    source.volume = value;
                }
            }
        }

        public void Pause()
        {
            foreach (AudioSource source in sources)
            {
                source.Pause();
            }
        }

        public void UnPause()
        {
            foreach (AudioSource source in sources)
            {
                source.UnPause();
            }
        }

        public void Stop()
        {
            foreach (AudioSource source in sources)
            {
                source.Stop();
            }
        }

        public void InitAudioTime()
        {
            foreach (AudioSource source in sources)
            {
                source.time = 0;
                source.Play();
            }
        }

        public void Fade(float duration, float endVolume, FadeCompleted onCompleted)
        {
            if (fadeTween != null)
            {
                fadeTween.Kill();
            }
            fadeTween = DOTween.To(() => Volume, x => Volume = x, endVolume, duration).OnComplete(() =>
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }
            });
        }
    }
}

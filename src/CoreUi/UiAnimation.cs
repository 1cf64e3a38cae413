using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace CoreUi
{
    // A UI panel that fades in when shown and out when hidden; hidden until it is first shown.
    [RequireComponent(typeof(CanvasGroup))]
    public class UiAnimation : MonoBehaviour
    {
        public UnityEvent OnShow;

        public UnityEvent OnHideEnd;

        public float FadeDuration = 0.25f;

        private bool shown;

        private bool onScreen;

        private Tween fadeTween;

        private CanvasGroup canvasGroup
        {
            get { return GetComponent<CanvasGroup>(); }
        }

        protected virtual void Start()
        {
            if (!shown)
            {
                canvasGroup.alpha = 0;
                gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            shown = true;
            gameObject.SetActive(true);
            if (!onScreen)
            {
                onScreen = true;
                OnShow.Invoke();
            }
            Fade(1, null);
        }

        public void Hide()
        {
            if (!shown)
            {
                return;
            }
            shown = false;
            Fade(0, () =>
            {
                onScreen = false;
                gameObject.SetActive(false);
                OnHideEnd.Invoke();
            });
        }

        private void Fade(float alpha, TweenCallback onComplete)
        {
            if (fadeTween != null)
            {
                fadeTween.Kill();
            }
            fadeTween = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, alpha, FadeDuration).OnComplete(onComplete);
        }
    }
}

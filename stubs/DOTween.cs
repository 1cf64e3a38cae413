// Replacement for DOTween (DG.Tweening): a small working tween engine with only what the game calls.
// One hidden updater object advances the tweens each frame and calls OnComplete at their end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        OutQuad,
        Linear,
        InOutSine,
    }

    public class Tween
    {
        private readonly float duration;

        private readonly Action<float> apply;

        private float elapsed;

        private Ease ease;

        private TweenCallback onComplete;

        // As coroutines here, a tween first moves in the frame after the one that made it.
        internal readonly int startFrame = Time.frameCount;

        internal Tween(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
        }

        public void Kill()
        {
            DOTween.tweens.Remove(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            switch (ease)
            {
                case Ease.OutQuad:
                    t = t * (2 - t);
                    break;
                case Ease.InOutSine:
                    t = -(float)(Math.Cos(Math.PI * t) - 1) / 2;
                    break;
            }
            apply(t);
            if (elapsed >= duration)
            {
                Kill();
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        private static GameObject updater;

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(new Tween(duration, t => setter(Mathf.LerpUnclamped(start, endValue, t))));
        }

        internal static Tween Add(Tween tween)
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]", typeof(DOTweenComponent));
                updater.persistent = true;
            }
            tweens.Add(tween);
            return tween;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tween tween in DOTween.tweens.ToArray())
            {
                if (tween.startFrame != Time.frameCount)
                {
                    tween.Advance(Time.deltaTime);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            Color start = target.color;
            return DOTween.Add(new Tween(duration, t => target.color = Color.Lerp(start, endValue, t)));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(new Tween(duration, t => target.localPosition = start + (endValue - start) * t));
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = target.rotation;
            Quaternion end = Quaternion.Euler(endValue);
            return DOTween.Add(new Tween(duration, t => target.rotation = Quaternion.Slerp(start, end, t)));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(new Tween(duration, t => target.localScale = start + (endValue - start) * t));
        }
    }
}

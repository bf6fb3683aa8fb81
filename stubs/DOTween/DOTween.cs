// Stand-in for DOTween (DG.Tweening): the tweens that the game's scripts start. Not DOTween's code;
// written from its callers. A tween runs on the Unity stand-in's frames, on scaled time.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Only the values that the scripts name; the curve itself stays linear.</summary>
    public enum Ease
    {
        Flash,
        InOutBack
    }

    /// <summary>
    /// Starts when made and moves from the value at that moment to the end value. At the end it
    /// sets the end value exactly and calls onComplete once. A destroyed target stops it.
    /// </summary>
    public class Tween
    {
        public TweenCallback onComplete;

        private readonly Component target;
        private readonly float duration;
        private readonly Action<float> apply;
        private float elapsed;

        internal Tween(Component target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            Engine.Tick += Step;
        }

        /// <summary>
        /// Does nothing in this stub, because the constructor already starts every tween; in
        /// DOTween, Play starts or resumes a paused tween.
        /// </summary>
        public void Play()
        {
        }

        private void Step()
        {
            if (target.destroyed)
            {
                Engine.Tick -= Step;
                return;
            }
            elapsed += Time.deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(t);
            if (t >= 1)
            {
                Engine.Tick -= Step;
                onComplete?.Invoke();
            }
        }
    }

    public static class TweenExtensions
    {
        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            Color start = target.color;
            return new Tween(target, duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, Lerp(start.a, endValue, t)));
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            Color s = target.color;
            return new Tween(target, duration, t => target.color = new Color(Lerp(s.r, endValue.r, t), Lerp(s.g, endValue.g, t), Lerp(s.b, endValue.b, t), Lerp(s.a, endValue.a, t)));
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 s = target.position;
            return new Tween(target, duration, t => target.position = new Vector3(Lerp(s.x, endValue.x, t), Lerp(s.y, endValue.y, t), Lerp(s.z, endValue.z, t)));
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float s = target.position.y;
            return new Tween(target, duration, t => target.position = new Vector3(target.position.x, Lerp(s, endValue, t), target.position.z));
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 s = target.anchoredPosition;
            return new Tween(target, duration, t => target.anchoredPosition = new Vector2(Lerp(s.x, endValue.x, t), Lerp(s.y, endValue.y, t)));
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float s = target.anchoredPosition.x;
            return new Tween(target, duration, t => target.anchoredPosition = new Vector2(Lerp(s, endValue, t), target.anchoredPosition.y));
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float s = target.anchoredPosition.y;
            return new Tween(target, duration, t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Lerp(s, endValue, t)));
        }

        /// <summary>
        /// The ease is ignored and the tween is returned unchanged, so every curve stays linear.
        /// DOTween shapes the curve by the chosen ease.
        /// </summary>
        public static Tween SetEase(this Tween tween, Ease ease)
        {
            return tween;
        }

        public static Tween SetEase(this Tween tween, Ease ease, float amplitude, float period)
        {
            return tween;
        }

        public static Tween OnComplete(this Tween tween, TweenCallback action)
        {
            tween.onComplete = action;
            return tween;
        }

        private static float Lerp(float from, float to, float t)
        {
            return t >= 1 ? to : from + (to - from) * t;
        }
    }
}

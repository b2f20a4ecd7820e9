// Stand-in for DOTween (DG.Tweening): the local-move tween the game uses, with its ease, advanced each
// frame on scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }

    public class Tween
    {
        /// <summary>
        /// Tweens here start Linear; DOTween's default ease is OutQuad, so a tween with no SetEase
        /// moves differently in this stub.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal float elapsed, duration;
        internal Action<float> apply;
        internal Func<bool> alive;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            var t = new Tweener
            {
                duration = duration,
                alive = () => target,
                apply = k => { var p = target.localPosition; p.y = start + (endValue - start) * k; target.localPosition = p; },
            };
            running.Add(t);
            if (!hooked) { hooked = true; Engine.Hook(Tick); }
            return t;
        }

        static float Eased(Ease ease, float x)
        {
            if (ease != Ease.OutBack) return x;
            const float c1 = 1.70158f, c3 = c1 + 1;
            float u = x - 1;
            return 1 + c3 * u * u * u + c1 * u * u;
        }

        static void Tick()
        {
            foreach (var t in running.ToList())
            {
                if (!t.alive()) { running.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                float x = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(Eased(t.ease, x));
                if (x >= 1) running.Remove(t);
            }
        }
    }
}

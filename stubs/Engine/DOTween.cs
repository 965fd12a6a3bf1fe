// Stand-in for DOTween (DG.Tweening): tweens move their value linearly to the end in game time,
// with delay, loops, yoyo, OnComplete and Kill; DOJump arcs; DOTween.To calls the setter.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear }
    public enum LoopType { Restart, Yoyo }

    public class Tweener
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Func<Action<float>> begin;
        Action<float> apply;
        Action complete;
        bool killed;

        public Tweener SetDelay(float seconds) { delay = seconds; return this; }
        /// <summary>
        /// The ease is ignored here and every tween runs linearly, unlike DOTween, which applies
        /// the chosen ease.
        /// </summary>
        public Tweener SetEase(Ease ease) => this;
        public Tweener SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
        public Tweener OnComplete(Action action) { complete = action; return this; }
        /// <summary>
        /// The complete flag is ignored: the tween just stops and OnComplete never runs, whereas
        /// DOTween, given true, jumps to the end and fires OnComplete.
        /// </summary>
        public void Kill(bool complete = false) => killed = true;

        /// <summary>Moves the tween on by dt; true once it is over.</summary>
        internal bool Step(float dt)
        {
            if (killed || target is UnityEngine.Object o && !o) return true;
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0) return false;
            apply ??= begin();
            bool done = loops >= 0 && t >= duration * loops;
            int loop = done ? loops - 1 : (int)(t / duration);
            float f = done ? 1 : t / duration - loop;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - f : f);
            if (done) complete?.Invoke();
            return done;
        }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Run(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(Action<float> setter, float from, float to, float duration) =>
            Run(null, duration, () => f => setter(Mathf.Lerp(from, to, f)));

        public static void Kill(object target)
        {
            foreach (var t in tweens.Where(t => t.target == target)) t.Kill();
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                bool over = true;
                try { over = t.Step(dt); }
                catch (Exception e) { Debug.LogException(e); }
                if (over) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform tr, float duration, Func<Vector3, float, Vector3> at) =>
            DOTween.Run(tr, duration, () => { Vector3 start = tr.position; return f => tr.position = at(start, f); });

        public static Tweener DOMove(this Transform tr, Vector3 to, float duration) =>
            Move(tr, duration, (s, f) => Vector3.Lerp(s, to, f));

        public static Tweener DOMoveX(this Transform tr, float x, float duration) =>
            Move(tr, duration, (s, f) => new Vector3(Mathf.Lerp(s.x, x, f), tr.position.y, tr.position.z));

        public static Tweener DOMoveY(this Transform tr, float y, float duration) =>
            Move(tr, duration, (s, f) => new Vector3(tr.position.x, Mathf.Lerp(s.y, y, f), tr.position.z));

        public static Tweener DOJump(this Transform tr, Vector3 to, float power, int jumps, float duration) =>
            Move(tr, duration, (s, f) => Vector3.Lerp(s, to, f) + Vector3.up * power * Mathf.Abs(Mathf.Sin(f * Mathf.PI * jumps)));

        public static Tweener DOLocalMoveY(this Transform tr, float y, float duration) =>
            DOTween.Run(tr, duration, () =>
            {
                float start = tr.localPosition.y;
                return f => tr.localPosition = new Vector3(tr.localPosition.x, Mathf.Lerp(start, y, f), tr.localPosition.z);
            });

        public static Tweener DOScale(this Transform tr, Vector3 to, float duration) =>
            DOTween.Run(tr, duration, () => { Vector3 start = tr.localScale; return f => tr.localScale = Vector3.Lerp(start, to, f); });

        /// <summary>
        /// Elasticity is ignored here, whereas DOTween uses it to shape how far the punch swings
        /// back past its start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform tr, Vector3 punch, float duration, int vibrato, float elasticity) =>
            DOTween.Run(tr, duration, () =>
            {
                Vector3 start = tr.localScale;
                return f => tr.localScale = start + punch * (Mathf.Sin(f * Mathf.PI * vibrato) * (1 - f));
            });

        public static Tweener DOFade(this Graphic g, float alpha, float duration) =>
            DOTween.Run(g, duration, () =>
            {
                float start = g.color.a;
                return f => g.color = new Color(g.color.r, g.color.g, g.color.b, Mathf.Lerp(start, alpha, f));
            });
    }
}

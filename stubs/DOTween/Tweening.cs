// Replaces the tween library (DOTween) with the members that the game's scripts call: tweens that
// change their values over the engine's frames in scaled time, sequences, loops, callbacks and
// kills.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool killed;
        float elapsed;
        int loopsDone;

        internal abstract void Goto(float time);

        internal virtual bool IsDead
        {
            get { return false; }
        }

        /// <summary>
        /// Moves on by dt, playing each loop to its end before the next; false once all are done.
        /// </summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            while (elapsed >= duration)
            {
                Goto(duration);
                loopsDone++;
                if (loopsDone >= loops)
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    return false;
                }
                elapsed = duration > 0 ? elapsed - duration : 0;
            }
            Goto(elapsed);
            return true;
        }
    }

    /// <summary>
    /// Takes its start value when it first plays, as the library does.
    /// </summary>
    public sealed class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override bool IsDead
        {
            get { return target == null; }
        }

        internal override void Goto(float time)
        {
            if (target == null)
            {
                return;
            }
            if (apply == null)
            {
                apply = begin();
            }
            apply(duration > 0 ? Mathf.Clamp(time / duration, 0, 1) : 1);
        }
    }

    /// <summary>
    /// Plays its tweens one after another.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.Runner.tweens.Remove(tween);
            items.Add(tween);
            duration += tween.duration;
            return this;
        }

        internal override void Goto(float time)
        {
            float start = 0;
            foreach (Tween item in items)
            {
                if (time >= start)
                {
                    item.Goto(Math.Min(time - start, item.duration));
                }
                start += item.duration;
            }
        }
    }

    public static class DOTween
    {
        static TweenRunner runner;

        internal static TweenRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                }
                return runner;
            }
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Runner.tweens.Add(sequence);
            return sequence;
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            Tweener tweener = new Tweener(target, duration, begin);
            Runner.tweens.Add(tweener);
            return tweener;
        }
    }

    /// <summary>
    /// Plays the tweens on the engine's frames.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.IsDead || !tween.Advance(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Eases out, as the library's default ease does.
        /// </summary>
        static float Ease(float t)
        {
            return t * (2 - t);
        }

        /// <summary>
        /// Random offsets that shrink to nothing, ending where it began.
        /// </summary>
        static Vector3 Shake(Vector3 from, float strength, float t)
        {
            return t < 1 ? from + UnityEngine.Random.insideUnitSphere * strength * (1 - t) : from;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, Ease(t));
            });
        }

        /// <summary>
        /// snapping is ignored here and in DOLocalMove, so positions stay fractional, unlike
        /// DOTween, where true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = Vector3.Lerp(from, endValue, Ease(t));
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return t => target.localPosition = Vector3.Lerp(from, endValue, Ease(t));
            });
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = Shake(from, strength, t);
            });
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.transform.localPosition;
                return t => target.transform.localPosition = Shake(from, strength, t);
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.fillAmount;
                return t => target.fillAmount = Mathf.Lerp(from, endValue, Ease(t));
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = Color.Lerp(from, endValue, Ease(t));
            });
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            // A loops of -1 ends after one play here, since loopsDone reaches it at once, unlike
            // DOTween, where -1 loops forever; loopType is also ignored.
            tween.loops = loops;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>
        /// Stops the tween where it is; a null tween is passed over.
        /// </summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween != null)
            {
                // complete is ignored, so OnComplete never fires and the target keeps its current
                // value, unlike DOTween, where Kill(true) first jumps the tween to its end and
                // calls OnComplete.
                tween.killed = true;
            }
        }
    }
}

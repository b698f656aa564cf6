// Stand-in for DOTween (DG.Tweening): sequences and the transform and text tweens the game uses, advanced
// every frame from a hidden DontDestroyOnLoad object; a tween whose target or linked object is destroyed
// (or, linked to kill on disable, whose linked object is hidden) is dropped.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear
    }

    public enum RotateMode
    {
        LocalAxisAdd
    }

    public enum LoopType
    {
        Restart,
        Incremental
    }

    public enum LinkBehaviour
    {
        KillOnDisable,
        KillOnDestroy
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal Ease ease;
        internal Object target;
        internal GameObject link;
        internal LinkBehaviour linkBehaviour;
        // Reads the start value when the tween starts and gives the setter for a position from 0 to 1.
        internal Func<Action<float>> setup;
        internal TweenCallback callback;
        internal readonly List<(float at, Tween tween)> children = new List<(float, Tween)>();
        internal bool killed;
        Action<float> set;
        bool complete;
        float elapsed;
        int loop;

        bool Dead => killed || (!ReferenceEquals(target, null) && !target) || children.Exists(c => c.tween.Dead) ||
            (!ReferenceEquals(link, null) && (!link || linkBehaviour == LinkBehaviour.KillOnDisable && !link.activeInHierarchy));

        void Goto(float t)
        {
            if (complete)
                return;
            if (setup != null)
            {
                set ??= setup();
                float p = duration > 0 ? Math.Min(1f, t / duration) : 1f;
                set(ease == Ease.Linear ? p : p * (2 - p));
            }
            foreach (var (at, tween) in children)
                if (t >= at)
                    tween.Goto(t - at);
            if (t >= duration)
            {
                complete = true;
                callback?.Invoke();
            }
        }

        void Rewind()
        {
            complete = false;
            set = null;
            foreach (var (_, tween) in children)
                tween.Rewind();
        }

        // Plays one frame; false once the tween is over.
        internal bool Update(float dt)
        {
            if (Dead)
                return false;
            elapsed += dt;
            Goto(elapsed);
            if (!complete)
                return true;
            if (loops != -1 && ++loop >= loops)
                return false;
            elapsed = duration > 0 ? elapsed - duration : 0;
            Rewind();
            return true;
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            children.Add((duration, t));
            duration += t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            children.Add((duration, new Tween { callback = callback }));
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        public static Sequence Sequence() => Add(new Sequence());

        public static void Clear()
        {
            foreach (Tween t in tweens)
                t.killed = true;
            tweens.Clear();
        }

        internal static void Reset()
        {
            Clear();
            runner = null;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!runner)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(runner);
            }
            tweens.Add(tween);
            return tween;
        }

        internal static Tweener To(Object target, float duration, Func<Action<float>> setup) =>
            Add(new Tweener { target = target, duration = duration, setup = setup });
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.tweens.ToArray())
                if (!t.Update(Time.deltaTime))
                    DOTween.tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.To(target, duration, () =>
            {
                float done = 0;
                return p =>
                {
                    target.localAngle += endValue.z * p - done;
                    done = endValue.z * p;
                };
            });
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = new Vector3(from.x + (endValue - from.x) * p, from.y, from.z);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from + (new Vector3(endValue, endValue, endValue) - from) * p;
            });
        }

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.color.a;
                return p => target.color.a = from + (endValue - from) * p;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        // Both loop types play on from where the last loop ended, as the transform tweens here are relative.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLink<T>(this T t, GameObject gameObject, LinkBehaviour behaviour = LinkBehaviour.KillOnDestroy) where T : Tween
        {
            t.link = gameObject;
            t.linkBehaviour = behaviour;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}

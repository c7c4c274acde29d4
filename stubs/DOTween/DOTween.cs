// Stand-in for DOTween (DG.Tweening): the DOTween entry class and the hidden behaviour whose Update advances the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;

        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                try
                {
                    if (t.TargetDestroyed()) t.Kill(false);
                    else t.Update(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill(false);
                }
            }
        }

        internal static void Clear(DOTweenComponent owner)
        {
            if (updater != owner) return;
            foreach (Tween t in tweens.ToArray()) t.Deactivate();
            updater = null;
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Core.DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, null, f => setter(startValue + (endValue - startValue) * f));
        }

        /// <summary>
        /// Matches tweens by target only, unlike DOTween, where the first argument may also be an
        /// id set on a tween.
        /// </summary>
        public static int Kill(object target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                count++;
            }
            return count;
        }
    }

    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);

        void OnDestroy() => DOTween.Clear(this);
    }
}

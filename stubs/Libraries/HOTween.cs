// Replacement for the HOTween tween library (Holoville.HOTween): tweens a named member or property of any
// object (float or Vector3) to an end value over scaled time, easing out.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener
    {
        internal object target, from, to;
        internal PropertyInfo property;
        internal FieldInfo member;
        internal float duration, elapsed;
        internal object Value { get => property != null ? property.GetValue(target) : member.GetValue(target); set { if (property != null) property.SetValue(target, value); else member.SetValue(target, value); } }
    }

    public static class HOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(object target, float duration, string propName, object endValue)
        {
            var tween = new Tweener { target = target, to = endValue, duration = duration, property = target.GetType().GetProperty(propName), member = target.GetType().GetField(propName) };
            tween.from = tween.Value;
            tweens.Add(tween);
            return tween;
        }

        public static bool IsTweening(object target) => tweens.Any(t => t.target == target);

        internal static void Update()
        {
            foreach (var t in tweens.ToList())
            {
                if (t.target is Object o && !o) { tweens.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Mathf.Min(1, t.elapsed / t.duration), eased = 1 - (1 - k) * (1 - k);
                // Only Vector3 and numeric end values are tweened here, while HOTween itself also
                // tweens Color, Vector2 and other types, which fail here at the float cast.
                t.Value = t.to is Vector3 end ? Vector3.Lerp((Vector3)t.from, end, eased) : (object)((float)t.from + (System.Convert.ToSingle(t.to) - (float)t.from) * eased);
                if (k >= 1) tweens.Remove(t);
            }
        }
    }
}

using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Maps an action's linear progress (0 to 1) to the eased progress that it applies.
    /// The base class is linear.
    /// </summary>
    public class Interpolator
    {
        public static readonly Interpolator Exp10Out = new Exponential10Out();

        public virtual float Interpolate(float t)
        {
            return t;
        }

        /// <summary>
        /// Starts slowly and overshoots back and forth with growing swings before settling on 1.
        /// </summary>
        public class ElasticIn : Interpolator
        {
            private readonly float period;

            public ElasticIn(float period)
            {
                this.period = period;
            }

            public override float Interpolate(float t)
            {
                if (t <= 0f || t >= 1f)
                {
                    return Mathf.Clamp01(t);
                }
                float shift = period / 4f;
                t -= 1f;
                return -Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - shift) * (2f * Mathf.PI) / period);
            }
        }

        private class Exponential10Out : Interpolator
        {
            public override float Interpolate(float t)
            {
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            }
        }
    }
}

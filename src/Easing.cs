/*
 * Easing curves that map a normalized progress k, meant to run from 0 to 1, to an eased progress
 * that starts at 0 and ends at 1. Each nested class is one curve family: In accelerates away from
 * the start, Out decelerates into the end, and InOut runs both halves in the same span. Most InOut
 * versions double k, apply the In shape scaled by 0.5 while the doubled k is below 1, and
 * otherwise apply a mirrored Out shape lifted by 0.5. Every function is a static that keeps no
 * per-call state.
 */
using UnityEngine;

public class Easing
{
    public static float Linear(float k)
    {
        return k;
    }

    public class Quadratic
    {
        public static float In(float k)
        {
            return k * k;
        }

        public static float Out(float k)
        {
            return k * (2 - k);
        }

        public static float InOut(float k)
        {
            // Worked: k=0.25 doubles to 0.5 and returns 0.125; k=0.75 doubles to 1.5, --k gives
            // 0.5, and the result is 0.875, the mirror image.
            if ((k *= 2) < 1) return 0.5f * k * k;
            return -0.5f * (--k * (k - 2) - 1);
        }

    };

    public class Cubic
    {
        public static float In(float k)
        {
            return k * k * k;
        }

        public static float Out(float k)
        {
            // --k shifts to k-1 before cubing; k=0.5 gives 1 + (-0.5)^3 = 0.875.
            return 1 + (--k) * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2) < 1) return 0.5f * k * k * k;
            return 0.5f * ((k -= 2) * k * k + 2);
        }
    };

    public class Quartic
    {
        public static float In(float k)
        {
            return k * k * k * k;
        }

        public static float Out(float k)
        {
            return 1 - (--k) * k * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2) < 1) return 0.5f * k * k * k * k;
            return -0.5f * ((k -= 2) * k * k * k - 2);
        }
    };

    public class Quintic
    {
        public static float In(float k)
        {
            return k * k * k * k * k;
        }

        public static float Out(float k)
        {
            return 1 + (--k) * k * k * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2) < 1) return 0.5f * k * k * k * k * k;
            return 0.5f * ((k -= 2) * k * k * k * k + 2);
        }
    };

    public class Sinusoidal
    {
        public static float In(float k)
        {
            return 1 - Mathf.Cos(k * Mathf.PI / 2);
        }

        public static float Out(float k)
        {
            return Mathf.Sin(k * Mathf.PI / 2);
        }

        public static float InOut(float k)
        {
            return 0.5f * (1 - Mathf.Cos(Mathf.PI * k));
        }
    };

    public class Exponential
    {
        public static float In(float k)
        {
            // 1024^(k-1) equals 2^(10(k-1)); the k==0 check is needed because the formula gives
            // about 0.001 there, not 0.
            return k == 0 ? 0 : Mathf.Pow(1024, k - 1);
        }

        public static float Out(float k)
        {
            // Likewise 1 - 2^-10 is about 0.999, so k==1 is pinned to exactly 1.
            return k == 1 ? 1 : 1 - Mathf.Pow(2, -10 * k);
        }
        /// <summary>
        /// Double-precision twin of the float Out, with the same pinning at k==1.
        /// </summary>
        public static double Out(double k)
        {
            return k == 1 ? 1 : 1 - System.Math.Pow(2, -10 * k);
        }
        
        public static float InOut(float k)
        {
            if (k == 0)
            {
                return 0;
            }

            if (k == 1)
            {
                return 1;
            }

            if ((k *= 2) < 1)
            {
                // k=0.25 doubles to 0.5 and yields 0.5 × 1024^-0.5 = 0.015625.
                return 0.5f * Mathf.Pow(1024, k - 1);
            }

            return 0.5f * (-Mathf.Pow(2, -10 * (k - 1)) + 2);
        }
    };

    public class Circular
    {
        public static float In(float k)
        {
            return 1 - Mathf.Sqrt(1 - k * k);
        }

        public static float Out(float k)
        {
            // This is sqrt(1 - (k-1)^2); a k outside 0 to 2 makes the value under the root
            // negative and the result NaN.
            return Mathf.Sqrt(1 - (--k * k));
        }

        public static float InOut(float k)
        {
            if ((k *= 2) < 1)
            {
                return -0.5f * (Mathf.Sqrt(1 - k * k) - 1);
            }

            return 0.5f * (Mathf.Sqrt(1 - (k -= 2) * k) + 1);
        }
    };

    public class Elastic
    {
        public static float In(float k)
        {
            if (k == 0)
            {
                return 0;
            }

            if (k == 1)
            {
                return 1;
            }

            // A growing 2^(10(k-1)) envelope times a sine of period 0.4 shifted by 0.1, so results
            // swing below 0 before settling on 1.
            return -Mathf.Pow(2, 10 * (k -= 1)) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f);
        }

        public static float Out(float k)
        {
            if (k == 0)
            {
                return 0;
            }

            if (k == 1)
            {
                return 1;
            }

            return Mathf.Pow(2, -10 * k) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f) + 1;
        }

        /// <summary>
        /// Unlike In and Out there are no endpoint checks, so k=0 and k=1 return values within
        /// about 0.0005 of 0 and 1 rather than exactly.
        /// </summary>
        public static float InOut(float k)
        {
            if ((k *= 2) < 1)
            {
                return -0.5f * Mathf.Pow(2, 10 * (k -= 1)) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f);
            }

            return Mathf.Pow(2, -10 * (k -= 1)) * Mathf.Sin((k - 0.1f) * (2 * Mathf.PI) / 0.4f) * 0.5f + 1;
        }
    };

    public class Back
    {
        /// <summary>
        /// s sets the overshoot depth; In goes negative for small k because (s+1)k - s stays below
        /// 0 until k = s/(s+1), about 0.63.
        /// </summary>
        private static float s = 1.70158f;
        /// <summary>
        /// Larger constant used only by InOut.
        /// </summary>
        private static float s2 = 1.70158f * 1.525f;

        public static float In(float k)
        {
            return k * k * ((s + 1) * k - s);
        }

        public static float Out(float k)
        {
            return --k * k * ((s + 1) * k + s) + 1;
        }

        public static float InOut(float k)
        {
            if ((k *= 2) < 1) return 0.5f * (k * k * ((s2 + 1) * k - s2));
            return 0.5f * ((k -= 2) * k * ((s2 + 1) * k + s2) + 2);
        }
    };

    public class Bounce
    {
        public static float In(float k)
        {
            // Mirrors Out in both time and value, so the bounces come at the start.
            return 1f - Out(1f - k);
        }

        public static float Out(float k)
        {
            // Four parabolas with curvature 7.5625 = 2.75^2; each touches 1 at its segment edges
            // and dips to its constant in the middle, e.g. at k=2/2.75 the second piece gives
            // 7.5625×(0.5/2.75)^2 + 0.75 = 0.25 + 0.75 = 1.
            if (k < 1f / 2.75f)
            {
                return 7.5625f * k * k;
            }
            else if (k < 2f / 2.75f)
            {
                return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
            }
            else if (k < 2.5f / 2.75f)
            {
                return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
            }
            else
            {
                return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
            }
        }

        public static float InOut(float k)
        {
            if (k < 0.5f)
            {
                return In(k * 2f) * 0.5f;
            }

            return Out(k * 2f - 1f) * 0.5f + 0.5f;
        }
    };
};

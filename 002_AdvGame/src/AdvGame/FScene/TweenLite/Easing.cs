using System;

namespace AdvGame.FScene.TweenLite
{
    /// <summary>
    /// Constant speed.
    /// </summary>
    public static class Linear
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            return c * t / d + b;
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            return c * t / d + b;
        }

        /// <summary>
        /// A pulse: from the middle down to the start value in the first half, then up to the end value.
        /// </summary>
        public static float FirstMinScaleNextMaxScale(float t, float b, float c, float d)
        {
            float v = t / d;
            return v < 0.5f ? b + c / 2 - c * v : b + c * (2 * v - 1);
        }
    }

    /// <summary>
    /// No movement: stays at the start value (a plain delay).
    /// </summary>
    public static class Empty
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            return b;
        }
    }

    /// <summary>
    /// Speeds up with the cube of the time.
    /// </summary>
    public static class Cubic
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            t /= d;
            return c * t * t * t + b;
        }
    }

    /// <summary>
    /// Overshoots a little past the ends.
    /// </summary>
    public static class Back
    {
        private const float S = 1.70158f;

        public static float EaseOut(float t, float b, float c, float d)
        {
            t = t / d - 1;
            return c * (t * t * ((S + 1) * t + S) + 1) + b;
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            float s = S * 1.525f;
            t /= d / 2;
            if (t < 1)
                return c / 2 * (t * t * ((s + 1) * t - s)) + b;
            t -= 2;
            return c / 2 * (t * t * ((s + 1) * t + s) + 2) + b;
        }
    }

    /// <summary>
    /// A spring that swings around the end.
    /// </summary>
    public static class Elastic
    {
        public static float EaseInOut(float t, float b, float c, float d)
        {
            if (t <= 0) return b;
            if (t >= d) return b + c;
            float p = d * (0.3f * 1.5f);
            t = t / (d / 2) - 1;
            if (t < 0)
                return -0.5f * (c * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t * d - p / 4) * (2 * Math.PI) / p)) + b;
            return c * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * d - p / 4) * (2 * Math.PI) / p) * 0.5f + c + b;
        }
    }

    /// <summary>
    /// Quarter-circle speed curve.
    /// </summary>
    public static class Circular
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            t /= d;
            return -c * ((float)Math.Sqrt(1 - t * t) - 1) + b;
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            t /= d / 2;
            if (t < 1)
                return -c / 2 * ((float)Math.Sqrt(1 - t * t) - 1) + b;
            t -= 2;
            return c / 2 * ((float)Math.Sqrt(1 - t * t) + 1) + b;
        }
    }
}

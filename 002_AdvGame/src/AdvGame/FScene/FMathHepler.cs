using System;
using UnityEngine;

namespace AdvGame.FScene
{
    /// <summary>
    /// Plane geometry for the fight animations; angles are radians, turning from the downward
    /// direction (y grows downward).
    /// </summary>
    public static class FMathHepler
    {
        public static double GetDistance(Vector2 a, Vector2 b)
        {
            return Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
        }

        /// <summary>
        /// The angle that turns the point straight below center onto point.
        /// </summary>
        public static double CalculateRotateAngle(Vector2 center, Vector2 point)
        {
            return Math.Atan2(-(point.x - center.x), point.y - center.y);
        }

        /// <summary>
        /// Turns point around center by angle.
        /// </summary>
        public static Vector2 PointRotate(Vector2 center, Vector2 point, double angle)
        {
            double dx = point.x - center.x, dy = point.y - center.y;
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            return new Vector2((float)(center.x + dx * cos - dy * sin), (float)(center.y + dx * sin + dy * cos));
        }
    }

    /// <summary>
    /// Small numeric helpers for the screens.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Length of the move (dx, dy).
        /// </summary>
        public static float Distance(float dx, float dy)
        {
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}

/*
 * Vector and scalar math helpers for SFML's Vector2f and Vector3f, mostly written as extension
 * methods. Angles passed to RotateVector and returned by AngleBetween are in radians, and
 * ToDegrees and ToRadians convert between units.
 */
using System;
using SFML.System;
namespace GameEngine
{
    public static class Utils
    {
        public static float SqrMagnitude(this Vector2f vector)
        {
            return vector.X * vector.X + vector.Y * vector.Y;
        }

        public static float Magnitude(this Vector2f vector)
        {
            return MathF.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
        }

        public static Vector2f Normalize(this Vector2f vector)
        {
            var magnitude = MathF.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
            // A zero vector cannot be scaled to length 1, so it comes back unchanged instead of
            // dividing by zero.
            if (magnitude != 0)
                return vector / magnitude;
            return vector;
        }

        /// <summary>
        /// Lets a vector be unpacked as var (x, y) = v.
        /// </summary>
        public static void Deconstruct(this Vector2f v, out float x, out float y)
        {
            x = v.X;
            y = v.Y;
        }

        public static float ToDegrees(this float angle)
        {
            return angle * (180.0f / MathF.PI); 
        }
        public static float ToRadians(this float angle)
        {
            return angle * (MathF.PI / 180.0f);
        }
        public static Vector2f RotateVector(Vector2f v, float angle)
        {
            // Standard 2D rotation; rotating (1, 0) by π/2 gives about (0, 1).
            return new Vector2f(v.X * MathF.Cos(angle) - v.Y * MathF.Sin(angle), v.X * MathF.Sin(angle) + v.Y * MathF.Cos(angle));
        }

        public static float AngleBetween(Vector2f v1, Vector2f v2)
        {
            // Gives the heading of the vector from v1 to v2, not the angle between the two
            // vectors; (0, 0) to (0, 1) yields π/2.
            return MathF.Atan2(v2.Y - v1.Y, v2.X - v1.X);
        }

        public static float Distance(Vector2f a, Vector2f b)
        {
            return (b - a).Magnitude();
        }

        public static Vector2f Lerp(Vector2f firstVector, Vector2f secondVector, float step)
        {
            // Clamping keeps the result between the two inputs; a step of 1.5 acts as 1 and
            // returns secondVector.
            step = System.Math.Clamp(step, 0, 1);
            return (1f - step) * firstVector + step * secondVector;
        }
        
        public static Vector3f Lerp(Vector3f firstVector, Vector3f secondVector, float step)
        {
            step = System.Math.Clamp(step, 0, 1);
            return (1f - step) * firstVector + step * secondVector;
        }

        public static float Lerp(this float first, float second, float step, bool clamped = true)
        {
            // Unclamped steps extrapolate: Lerp(0, 10, 1.5, false) returns 15.
            if(clamped)
                step = System.Math.Clamp(step, 0, 1);
            return first * (1 - step) + second * step;
        }

        public static double Lerp(this double first, double second, double step, bool clamped = true)
        {
            if(clamped)
                step = System.Math.Clamp(step, 0, 1);
            return first * (1 - step) + second * step;
        }

        public static float Dot(Vector2f lhs, Vector2f rhs)
        {
            return lhs.X * rhs.X + lhs.Y * rhs.Y;
        }
    }

}

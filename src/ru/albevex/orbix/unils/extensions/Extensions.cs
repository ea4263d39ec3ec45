/*
 * Shared extensions in two groups. The first reaches the RootModel singleton and its root context
 * from any script or EZData context, without using the receiver. The second does angle math in
 * degrees: wrapping values into a range, a signed angle between two vectors, screen-to-world angle
 * lookups through the main camera, and a 0..360 counterclockwise angle of a position measured
 * against a transform's axes or the world axes.
 */
namespace ru.albevex.orbix.unils.extensions
{
    using UnityEngine;

    public static class Extensions
    {

        #region EZData Extensions

        // Returns GetRootContext by checking RootModel instance 
        public static RootContext GetRootContext(this EZData.Context script)
        {
            return RootModel.instance != null ? RootModel.instance.rootContext : null;
        }

        // Returns GetRootContext by checking RootModel instance 
        public static RootContext GetRootContext(this MonoBehaviour script)
        {
            return RootModel.instance != null ? RootModel.instance.rootContext : null;
        }

        // Returns RootModel instance
        public static RootModel GetRootModel(this MonoBehaviour script)
        {
            return RootModel.instance;
        }

        // Returns RootModel instance
        public static RootModel GetRootModel(this EZData.Context script)
        {
            return RootModel.instance;
        }

        /// <summary>
        /// Wraps into 0..360: 370 gives 10 and -30 gives 330. C# % keeps the dividend's sign, hence
        /// the added 360 for negatives; -360 yields 360.
        /// </summary>
        public static float NormalizeAngle(this float angle)
        {
            if (angle >= 360.0f)
            {
                return angle % 360.0f;
            }

            if (angle < 0)
            {
                return 360.0f + angle % 360.0f;
            }

            return angle;
        }

        /// <summary>
        /// Wraps an index into 0..max-1: with max 10, -3 gives 7 and 25 gives 5. A max of 0 throws
        /// DivideByZeroException.
        /// </summary>
        public static int Clamp(this int f, int max)
        {
            if (f < 0)
            {
                f += max;
            }

            return Mathf.Abs(f % max);
        }

        /// <summary>
        /// Float form of the same wrap; with max 0 the remainder is NaN, not an exception.
        /// </summary>
        public static float Clamp(this float f, float max)
        {
            if (f < 0)
            {
                f += max;
            }

            return Mathf.Abs(f % max);
        }

        #endregion
        public static float GetWorldAngle(this Vector2 position, Vector2 center)
        {
            // Treats position as screen coordinates, converts it to world space through the main
            // camera, and measures the signed angle of its offset from center against world right.
            // Returns -1 when there is no main camera.
            Camera camera = Camera.main;
            if (camera == null)
                return -1;
            Vector2 direction = camera.ScreenToWorldPoint(position);
            return SignedAngle(Vector2.right, direction - center);
        }

        public static float GetAngle(this Vector2 position, Vector2 center)
        {
            Camera camera = Camera.main;
            if (camera == null) return -1;
            // Converts the world-space center to screen space instead, so the angle is measured in
            // screen pixels.
            Vector2 direction = camera.WorldToScreenPoint(center);
            return SignedAngle(Vector2.right, position - direction);
        }

        public static float SignedAngle(this Vector2 origin, Vector2 destination)
        {
            // The sign of the cross product's Z tells a clockwise turn (negative) from a
            // counterclockwise one. Example: from right to (0, -1), Z is -1, giving -90; opposite
            // vectors give Z of 0 and +180.
            float sign = Vector3.Cross(new Vector3(origin.x, origin.y, 0), new Vector3(destination.x, destination.y, 0)).z < 0 ? -1 : 1;
            return sign * Vector2.Angle(origin, destination);
        }

        public static float GetAngleByWorldPosition(this Vector2 worldPosition, Transform relativeTransform)
        {
            // Only the transform's right and up axes matter, not its position, and the result runs
            // 0..360 counterclockwise from right. Example with an unrotated transform: (0, -1) is
            // 90 from right and below up, so it becomes 270.
            float angle = Vector2.Angle(worldPosition, relativeTransform.right);

            // Correct Angle basing on position of Y by the angle calculated between direction to position and
            // 180 angle rotation from forward vector
            if (Vector2.Dot(worldPosition, relativeTransform.up) < 0)
            {
                angle = 360 - angle;
            }

            return angle;
        }

        public static float GetAngleByWorldPosition(this Vector3 worldPosition, Transform relativeTransform)
        {
            // Drops Z before measuring.
            return ((Vector2)worldPosition).GetAngleByWorldPosition(relativeTransform);
        }

        public static float GetAngleByWorldPosition(this Vector2 worldPosition)
        {
            // Same measurement against the fixed world axes.
            float angle = Vector2.Angle(worldPosition, Vector2.right);

            if (Vector2.Dot(worldPosition, Vector2.up) < 0)
            {
                angle = 360 - angle;
            }

            return angle;
        }

        public static float GetAngleByWorldPosition(this Vector3 worldPosition)
        {
            return ((Vector2)worldPosition).GetAngleByWorldPosition();
        }
    }
}

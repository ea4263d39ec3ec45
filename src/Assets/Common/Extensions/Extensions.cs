/*
 * Helpers for Unity objects and transforms. They cover null-tolerant delegate invocation, fetching
 * or adding components, and spawning a prefab under a parent. They also cover 2D rotation about
 * the Z axis and editing one coordinate of a local position. Every method is a static extension
 * and keeps no state of its own, so the methods can be called in any order. The rotation helpers
 * turn a direction into degrees with Atan2. InverseRotateAround instead measures an unsigned angle
 * from up and mirrors it with a cross product.
 */
namespace Assets.Common.Extensions
{
    using UnityEngine;

    public static class Extensions
    {
        /// <summary>
        /// Invoking a null delegate throws NullReferenceException, so each TryCall overload makes a
        /// call on an unassigned action do nothing; the overloads differ only in how many arguments
        /// they pass, from zero to three.
        /// </summary>
        public static void TryCall<T0, T1, T2>(this System.Action<T0, T1, T2> target, T0 param0, T1 param1, T2 param2)
        {
            System.Action<T0, T1, T2> call = target;
            if (call != null)
            {
                call(param0, param1, param2);
            }
        }

        public static void TryCall<T0, T1>(this System.Action<T0, T1> target, T0 param0, T1 param1)
        {
            System.Action<T0, T1> call = target;
            if (call != null)
            {
                call(param0, param1);
            }
        }

        public static void TryCall<T>(this System.Action<T> target, T param)
        {
            System.Action<T> call = target;
            if (call != null)
            {
                call(param);
            }
        }

        public static void TryCall(this System.Action target)
        {
            System.Action call = target;
            if (call != null)
            {
                call();
            }
        }

        /// <summary>
        /// Passes the call on to the GameObject overload, using the behaviour's own GameObject.
        /// </summary>
        public static T GetOrAddComponent<T>(this MonoBehaviour target) where T : Component
        {
            return GetOrAddComponent<T>(target.gameObject);
        }

        public static T GetOrAddComponent<T>(this GameObject target) where T : Component
        {
            // GetComponent returns null when no T is attached, and only then is a new T added, so
            // repeated calls return the same component instead of stacking duplicates.
            var component = target.GetComponent<T>();
            if (component == null)
            {
                component = target.AddComponent<T>();
            }

            return component;
        }

        public static T InstantiateInParent<T>(this GameObject prefab, Transform parent, bool usePrefabPositionAndRotation = false) where T : Component
        {
            GameObject instance = InstantiateInParent(prefab, parent, usePrefabPositionAndRotation);
            // Returns null when the new instance has no component of type T.
            return instance.GetComponent<T>();
        }

        public static GameObject InstantiateInParent(this GameObject prefab, Transform parent, bool usePrefabPositionAndRotation = false)
        {
            // Spawned at the world origin with no rotation; the local pose is overwritten after
            // reparenting, so these starting values do not survive.
            var instance = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            var instanceTransform = instance.transform;
            instanceTransform.parent = parent;
            // With the flag set, the prefab's world-space position and rotation are applied as
            // local values under the parent; otherwise the instance sits exactly on the parent's
            // origin.
            instanceTransform.localPosition = usePrefabPositionAndRotation ? prefab.transform.position : Vector3.zero;
            instanceTransform.localRotation = usePrefabPositionAndRotation ? prefab.transform.rotation : Quaternion.identity;
            return instance;
        }

        public static GameObject SetInParent(this GameObject go, Transform parent)
        {
            // Only copies the parent's world position and rotation; the object's place in the
            // hierarchy and its scale stay unchanged.
            var instanceTransform = go.transform;
            instanceTransform.position = parent.position;
            instanceTransform.rotation = parent.rotation;
            return go;
        }

        /// <summary>
        /// Поворачивает объект в направлении нулевой точки с коррекцией угла
        /// </summary>
        /// <param name="objectTransform">Трансформация объекта</param>
        /// <param name="customAngle">Угол коррекции</param>
        public static void LookAtZero(this Transform objectTransform, float customAngle = 0)
        {
            // Direction from the object to its parent's origin, in local space. Example: local
            // position (0, 2, 0) gives direction (0, -1), and Atan2 yields -90, so with
            // customAngle 0 the Z rotation is -90 and the local X axis points at the origin. At
            // the origin itself the direction is zero, Atan2(0, 0) gives 0, and the rotation
            // becomes -customAngle.
            var direction = -objectTransform.localPosition;
            direction.Normalize();
            var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            objectTransform.localRotation = Quaternion.Euler(0, 0, angle - customAngle);
        }

        /// <summary>
        /// Поворачивает объект в направлении цели с коррекцией угла
        /// </summary>
        /// <param name="objectTransform">Трансформация объекта</param>
        /// <param name="targetPosition">Позиция цели</param>
        /// <param name="customAngle">Угол коррекции</param>
        public static void LookAtTarget(this Transform objectTransform, Vector3 targetPosition, float customAngle = 0f)
        {
            // Same math as LookAtZero but in world space: the world position is compared with the
            // target, and the world rotation is set.
            var direction = targetPosition - objectTransform.position;
            direction.Normalize();
            var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            objectTransform.rotation = Quaternion.Euler(0, 0, angle - customAngle);
        }

        /// <summary>
        /// Получает угол поворота в направлении от объекта к цели 
        /// </summary>
        /// <param name="objectTransform">Трансформация объекта</param>
        /// <param name="targetPosition">Позиция цели</param>
        /// <param name="customAngle">Угол коррекции</param>
        public static float GetLookAtTargetAngle(this Transform objectTransform, Vector3 targetPosition, float customAngle = 0f)
        {
            // Returns the Z angle that LookAtTarget would apply, in degrees: Atan2 gives
            // -180..180, then customAngle is subtracted with no wrapping.
            var direction = targetPosition - objectTransform.position;
            direction.Normalize();
            var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            return angle - customAngle;
        }

        /// <summary>
        /// Возвращает угол, который надо задать объекту из нулевой позиции, чтобы он оказался в позиции objectTransform
        /// </summary>
        public static float InverseRotateAround(this Transform target)
        {
            // Vector2.Angle is unsigned (0..180), and the position is reduced to X and Y. The
            // cross product's Z equals the position's X, so points to the right are mirrored to
            // 360 minus the angle. Example: (-1, 0) gives 90, while (1, 0) gives 90 and becomes
            // 270, the counterclockwise angle from up.
            float inverseAngle = Vector2.Angle(target.position, Vector2.up);
            if (Vector3.Cross(target.position, Vector2.up).z > 0)
            {
                inverseAngle = 360 - inverseAngle;
            }

            return inverseAngle;
        }

        public static void SetPositionZ(this Transform transform, float value)
        {
            // localPosition returns a copy of the struct, so the field is changed on a local copy
            // and written back; assigning one field straight through the property does not
            // compile.
            var position = transform.localPosition;
            position.z = value;
            transform.localPosition = position;
        }

        public static void SetPositionY(this Transform transform, float value)
        {
            var position = transform.localPosition;
            position.y = value;
            transform.localPosition = position;
        }

        public static void SetPositionX(this Transform transform, float value)
        {
            var position = transform.localPosition;
            position.x = value;
            transform.localPosition = position;
        }
    }
}

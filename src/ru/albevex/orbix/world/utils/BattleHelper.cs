/*
 * Geometry for battle movement: intersections of two circles and of a line with a circle, picking
 * one of two points relative to a controller position, and a single curved movement step toward a
 * target. The Vector2 overload of the circle routine wraps the array version and defers to
 * ChoosePoint. ParabolicTrajectory moves a Transform by one Time.fixedDeltaTime step per call, so
 * it has to be called every fixed step until the target is reached.
 */
namespace ru.albevex.orbix.world.utils
{
    using Assets.Common.Extensions;
    using UnityEngine;

    public static class BattleHelper
    {
        
        /// <summary>
        /// Returns an empty array when the circles are apart or one encloses the other, and
        /// otherwise one or two points. Example: centres (0,0) and (6,0) with radii 5 and 5 give
        /// d=6, chordDistance=(25-25+36)/12=3, halfChord=sqrt(25-9)=4, chord midpoint (3,0), first
        /// (3,-4) and second (3,4).
        /// </summary>
        public static Vector2[] GetPointOfCirclesIntesection(float x10, float y10, float r1, float x20, float y20, float r2, out bool isIntersect)
        {
            //Первый круг: (x - x10)^2 + (y - y10)^2 = r1^2
            //Второй круг: (x - x20)^2 + (y - y20)^2 = r2^2
            float x;
            float y;
            //=======================================
            float d_x = Mathf.Abs(x10 - x20);
            d_x = Mathf.Pow(d_x, 2);
            float d_y = Mathf.Abs(y10 - y20);
            d_y = Mathf.Pow(d_y, 2); 
            float d = Mathf.Sqrt(d_x + d_y);

            //1. Нет точек пересечения
            if (d > r1 + r2)
            {
                isIntersect = false;
                return new Vector2[0];
            }
            // Here one circle lies wholly inside the other, so the two never meet.
            if (d + r2 < r1 || d + r1 < r2)
            {
                isIntersect = false;
                return new Vector2[0];
            }

            isIntersect = true;

            //Расстояние от центра первого круга до хорды, соединяющей точки пересечения
            float chordDistance = (r1 * r1 - r2 * r2 + d * d) / (2 * d);
            //Половина длины хорды
            float halfChord = Mathf.Sqrt(Mathf.Pow(r1, 2) - Mathf.Pow(chordDistance, 2));
            //Середина хорды
            x = x10 + chordDistance * (x20 - x10) / d;
            y = y10 + chordDistance * (y20 - y10) / d;

            // The point is the chord midpoint shifted by halfChord along (dy,-dx)/d, which is
            // perpendicular to the line joining the centres. The second point uses the opposite
            // direction.
            Vector2 first = new Vector2(x + halfChord * (y20 - y10) / d, y - halfChord * (x20 - x10) / d);

            //2. Одна точка пересечения - кольца касаются
            if (Mathf.Approximately(chordDistance, r1))
            {
                // With outer tangency, d=r1+r2 makes chordDistance equal r1 and halfChord zero.
                // For example r1=2, r2=3, d=5 gives (4-9+25)/10=2, so only one point is returned.
                return new[] { first };
            }

            //3. Две точки пересечения
            Vector2 second = new Vector2(x - halfChord * (y20 - y10) / d, y + halfChord * (x20 - x10) / d);

            return new[] { first, second };
        }

        /// <summary>
        /// Returns Vector2.zero when there is no intersection. Because zero can also be a real
        /// point, callers must check isIntersect.
        /// </summary>
        public static Vector2 GetPointOfCirclesIntesection(Vector2 controllerPosition, float x10, float y10, float r1, float x20, float y20, float r2, out bool isIntersect,
            bool isNearest) /* Выбор ближней или дальней точки пересечения */
        {
            var points = GetPointOfCirclesIntesection(x10, y10, r1, x20, y20, r2, out isIntersect);

			if (!isIntersect)
				return Vector2.zero;

            if (points.Length == 1)
                return points[0];

			return ChoosePoint(controllerPosition, points [0], points [1], isNearest);
        }

		/// <summary>
		/// On equal distances the strict comparison fails, so isNearest yields p2 and otherwise p1.
		/// </summary>
		public static Vector2 ChoosePoint(Vector2 controllerPosition, Vector2 p1, Vector2 p2, bool isNearest)
		{
            if (Vector2.Distance(p1, controllerPosition) < Vector2.Distance(p2, controllerPosition)) {
                return isNearest ? p1 : p2;
            }
            return isNearest ? p2 : p1;
			
		}
        /// <summary>
        /// Treats the line as unbounded, since t is never clamped to 0..1, and solves the quadratic
        /// in half-b form (D=b²-ac). It throws EntryPointNotFoundException when the two line points
        /// coincide or the line misses the circle. Example: a line from (-10,0) to (10,0) with a
        /// circle at the origin of radius 5 gives a=400, b=-200, c=75, D=10000 and t=0.25 or 0.75,
        /// that is (-5,0) and (5,0).
        /// </summary>
        public static Vector2 GetPointOfLineAndCircleIntersection(Vector2 controllerPosition, Vector2 lpoint1, Vector2 lpoint2, Vector2 circleCenter, float r)
        {
            //Точка, лежащая на линии описывается параметрическим уравнением:
            //P(t) = P1 + t*(P2 - P1);
            //at*t + 2*bt + c = 0 , где
            //a = (P2 - P1)*(P2 - P1)
            //b = (P2 - P1)*(P1 - C)
            //c = C*C + P1*P1 - 2*C*P1 - r^2

            float pEx = lpoint1.x - circleCenter.x;
            float pEy = lpoint1.y - circleCenter.y;
            float pLx = lpoint2.x - lpoint1.x;
            float pLy = lpoint2.y - lpoint1.y;
            float a = Mathf.Pow(pLx, 2) + Mathf.Pow(pLy, 2);
            if (Mathf.Abs(a) < Mathf.Epsilon)
            {
                throw new System.EntryPointNotFoundException("No intersection");
            }
            float b = (pEx * pLx + pEy * pLy);
            float c = Mathf.Pow(pEx, 2) + Mathf.Pow(pEy, 2) - Mathf.Pow(r, 2);

            //Discriminant
            float D = Mathf.Pow(b, 2) - a * c;

            if (D < 0f)
            {
                throw new System.EntryPointNotFoundException("No intersection");
            }
            if (Mathf.Abs(D) < Mathf.Epsilon) // 0 => 1 intersection point
            {
                float t1 = -b / a;
                float x_1 = lpoint1.x + t1 * pLx;
                float y_1 = lpoint1.y + t1 * pLy; // только 1 точка
                return new Vector2(x_1, y_1);
            }

            float t2 = (-b + Mathf.Sqrt(D)) / a;
            float t3 = (-b - Mathf.Sqrt(D)) / a;
            //Swaping so the smallest is first
            if (t2 > t3)
            {
                float swap = t2;
                t2 = t3;
                t3 = swap;
            }

            float x2 = lpoint1.x + t2 * pLx;
            float y2 = lpoint1.y + t2 * pLy;
            float x3 = lpoint1.x + t3 * pLx;
            float y3 = lpoint1.y + t3 * pLy;

            Vector2 nearestE;
            Vector2 farestE;

            {
                nearestE = new Vector2(x2, y2);
                farestE = new Vector2(x3, y3);
            }
            // Which point is returned depends only on its distance to controllerPosition. On a tie
            // the larger-t point wins.
            if (Vector2.Distance(nearestE, controllerPosition) < Vector2.Distance(farestE, controllerPosition))
                return nearestE;

            return farestE;
        }

        public static void ParabolicTrajectory(Vector3 targetPosition, Transform obj, bool isRotate, float speed, float MinDistance, System.Action OnReached)
        {
            // Positions are taken as vectors from the world origin. delta is the angle in degrees
            // between the current position and the target.
            Vector2 t = obj.position;
            float delta = Utils.SignedAngle(t, targetPosition);
            float x = Vector2.Dot((Vector2)(Quaternion.AngleAxis(-delta, Vector3.forward) * targetPosition - (Vector3)(t)), t.normalized);
            
            // x is the remaining radial offset along the current direction, and t.magnitude*delta
            // in radians is the arc length to the target. The step direction blends the two, so
            // the path curves around the origin.
            Vector2 v1 = new Vector2(x, t.magnitude * delta * Mathf.Deg2Rad).normalized;

            // Complex multiplication by t rotates v1 from radial and tangential axes into world
            // axes.
            Vector2 v2 = new Vector2(t.x * v1.x - t.y * v1.y, t.y * v1.x + t.x * v1.y).normalized;

            float a = Utils.SignedAngle(obj.right, v2);
            
            if (isRotate)
            {
                obj.Rotate(Vector3.forward, a , Space.Self);
            }
            obj.Translate(Time.fixedDeltaTime * speed * v2, Space.World);

            // The squared distance avoids a square root. OnReached is tried on every call made
            // inside MinDistance, so the caller must stop stepping once it has been reached.
            if ((obj.position - targetPosition).sqrMagnitude <= MinDistance * MinDistance)
            {
                    OnReached.TryCall();
            }

        }
    }
}

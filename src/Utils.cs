using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Small maths helpers shared by the rotaters, BattleHelper, bullets and ResourceHelper.
public static class Utils
{
    // Angle in degrees turning from `from` to `to`, counter-clockwise positive, in -180..180.
    public static float SignedAngle(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
    }

    public static int Sum(IEnumerable<int> values)
    {
        return values.Sum();
    }
}

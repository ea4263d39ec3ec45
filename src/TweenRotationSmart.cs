/*
 * Rotation tween that animates only the Euler axes where from and to differ, keeping the others at
 * the current local angles, which Unity reads back in the 0 to 360 range.
 */
using UnityEngine;

public class TweenRotationSmart : TweenRotation
{
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(
            new Vector3
            (
            from.x != to.x ? Mathf.Lerp(from.x, to.x, factor) : transform.localEulerAngles.x,
             from.y != to.y ? Mathf.Lerp(from.y, to.y, factor) : transform.localEulerAngles.y,
              from.z != to.z ? Mathf.Lerp(from.z, to.z, factor) : transform.localEulerAngles.z
            )
);
    }
}

/*
 * Position tween that animates only the axes where from and to differ; the other axes keep the
 * object's current local position, leaving them free for other code.
 */
using UnityEngine;

public class TweenPositionSmart : TweenPosition
{
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = new Vector3(from.x != to.x ? Mathf.Lerp(from.x, to.x, factor) : transform.localPosition.x,
                            from.y != to.y ? Mathf.Lerp(from.y, to.y, factor) : transform.localPosition.y,
                            from.z != to.z ? Mathf.Lerp(from.z, to.z, factor) : transform.localPosition.z);
    }
}

/*
 * Tweens the offset of a UIAnchor and/or a UIAnchorWithFixedOffset on the same object from one
 * Vector2 to another. Begin chains tweens by starting each one from the last target, and OnUpdate
 * lerps by the factor and writes to whichever anchors are present.
 */
using UnityEngine;

public class TweenAncher : UITweener
{
    #region Vars

    UIAnchor uIAnchor;
    UIAnchorWithFixedOffset uIAnchorWithFixedOffset;

    // Start and the end position and sizes.
    public Vector2 from = Vector2.zero;
    public Vector2 to = Vector2.zero;

    public bool isfixedOffset;

    #endregion

    #region Public

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (uIAnchor == null)
        {
            // Cache component.
            uIAnchor = GetComponent<UIAnchor>();
        }
        if (uIAnchorWithFixedOffset == null)
        {
            // Cache component.
            uIAnchorWithFixedOffset = GetComponent<UIAnchorWithFixedOffset>();
        }

        // When both anchors exist, both are updated. With from (0,0), to (0.5,1) and factor 0.5,
        // the offset becomes (0.25,0.5).
        if (uIAnchor != null)
            uIAnchor.relativeOffset = from * (1f - factor) + to * factor;
        if (uIAnchorWithFixedOffset != null)
        {
            if (isfixedOffset)
                uIAnchorWithFixedOffset.fixedOffset = from * (1f - factor) + to * factor;
            else
                uIAnchorWithFixedOffset.relativeOffset = from * (1f - factor) + to * factor;
        }
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenAncher Begin(GameObject go, float duration, Vector2 offset)
    {
        // Starts from the offset the last anchor tween ended on.
        TweenAncher comp = Begin<TweenAncher>(go, duration);
        comp.from = comp.to;
        comp.to = offset;

        // A zero or negative duration jumps straight to the new offset and disables the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    protected void OnEnable()
    {
        // Re-enabling restarts at factor 0 and applies the from offset immediately instead of
        // waiting for the next update.
        tweenFactor = 0f;
        enabled = true;
        OnUpdate(0f, false);
    }

    #endregion
}

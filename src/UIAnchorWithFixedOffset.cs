using UnityEngine;

/// <summary>
/// NGUI's UIAnchor with one more offset in pixels (fixedOffset) added to the anchored position.
/// </summary>
public class UIAnchorWithFixedOffset : UIAnchor
{
    public Vector2 fixedOffset = Vector2.zero;
}

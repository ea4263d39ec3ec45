using UnityEngine;

/// <summary>
/// Counts the label's number from `from` to `to`, written with Format.
/// </summary>
public class TweenLabel : UITweener
{
    public int from;
    public int to;
    public string Format = "{0}";

    UILabel mLabel;

    public UILabel cachedLabel
    {
        get
        {
            if (mLabel == null)
                mLabel = GetComponent<UILabel>();
            return mLabel;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        cachedLabel.text = string.Format(Format, Mathf.RoundToInt(from * (1f - factor) + to * factor));
    }
}

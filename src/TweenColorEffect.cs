using UnityEngine;

/// <summary>
/// A one-shot flash: Play turns the widget's colour from `from` to `to` and back within duration.
/// </summary>
public class TweenColorEffect : UITweener
{
    public Color from = Color.white;
    public Color to = Color.red;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float t = factor < 0.5f ? factor * 2f : (1f - factor) * 2f;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.color = Color.Lerp(from, to, t);
    }

    public void Play()
    {
        ResetToBeginning();
        PlayForward();
    }
}

using UnityEngine;

/// <summary>
/// A one-shot pulse: Play scales the object from `from` to `to` and back within duration.
/// </summary>
public class TweenScaleEffect : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = new Vector3(1.2f, 1.2f, 1.2f);

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float t = factor < 0.5f ? factor * 2f : (1f - factor) * 2f;
        transform.localScale = from * (1f - t) + to * t;
    }

    public void Play()
    {
        ResetToBeginning();
        PlayForward();
    }
}

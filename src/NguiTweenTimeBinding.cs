/*
 * Restarts a countdown tween from the bound integer text down to zero, with the duration set to
 * that same number.
 */
using UnityEngine;

public class NguiTweenTimeBinding : NguiTextBinding
{

    private TweenTime tweenTime;

    public NguiTweenTimeBinding()
    {
    }

    public override void Awake()
    {
        // Guards against repeated setup, because ApplyNewValue may call Awake before the component
        // is initialized.
        if (isAwake)
            return;
        base.Awake();
        tweenTime = GetComponent<TweenTime>();
    }

    protected override void ApplyNewValue(string newValue)
    {
        if (!isAwake)
            Awake();
        // For "30", the tween runs from 30 to 0 over duration 30; int.Parse throws on non-integer
        // text.
        tweenTime.from = int.Parse(newValue);
        tweenTime.duration = int.Parse(newValue);
        tweenTime.to = 0;
        tweenTime.ResetToBeginning();
        tweenTime.PlayForward();
        tweenTime.enabled = true;
    }
}

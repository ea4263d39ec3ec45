using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the bound value down in whole seconds, updating the label once per second.
/// </summary>
public class AttackModeCountdown : NguiNumericBinding
{
    UILabel label;
    Coroutine countdown;

    public UILabel cachedLabel
    {
        get
        {
            if (label == null)
            {
                label = gameObject.GetComponent<UILabel>();
            }
            return label;
        }
    }

    protected override void ApplyNewValue(double val)
    {
        Debug.LogError("ApplyNewValue");
        // The value is rounded to whole seconds. A value of zero or less leaves the label
        // unchanged.
        int secCount = Mathf.RoundToInt((float)val);
        // Each new value stops the earlier countdown before starting another, so only one
        // countdown writes to the label at a time.
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        countdown = StartCoroutine(StartCountdown(secCount));
    }

    IEnumerator StartCountdown(int secCount)
    {       
        while (secCount > 0)
        {
            // The label shows secCount down to 1 and never shows zero. The wait after 1 ends the
            // coroutine without writing to the label again.
            cachedLabel.text = AlbevexHelper.GetTime(secCount--, true);
            yield return new WaitForSeconds(1);
        }
    }
}

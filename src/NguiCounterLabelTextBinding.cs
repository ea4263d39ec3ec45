/*
 * Passes the bound number, rounded to the nearest integer, to the CounterLabel on the same object,
 * found once and cached.
 */
using UnityEngine;

[RequireComponent(typeof(CounterLabel))]
[AddComponentMenu("NGUI/NData/Counter Label Binding")]
public class NguiCounterLabelTextBinding : NguiNumericBinding
{
    CounterLabel label;

    public CounterLabel cachedLabel
    {
        get
        {
            if (label == null)
                label = gameObject.GetComponent<CounterLabel>();
            return label;
        }
    }

    protected override void ApplyNewValue(double val)
    {
        // Halves round to even: 2.5 gives 2.
        cachedLabel.SetValue(Mathf.RoundToInt((float) val), true);
    }
}

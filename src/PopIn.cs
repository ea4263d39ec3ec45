/*
 * Restarts a pop-in scale animation when enabled and when the bound visibility turns true. The
 * scale grows from zero to the starting scale over _duration seconds with an overshoot on the way.
 */
using UnityEngine;

public class PopIn : NguiVisibilityBinding
{
    public float _duration = 0.75f;
    public float _overscale = 0.25f;

    private Vector3 _startScale;
    private float _percent;

    public override void Awake()
    {
        base.Awake();
        _startScale = transform.localScale;
    }

    void OnEnable()
    {
        _percent = 0;
    }

    void Update()
    {
        _percent = Mathf.Clamp01(_percent + Time.deltaTime / _duration);
        // The first term rises from 0 to 1, and the second adds overshoot only while its sine is
        // positive. For example, at percent 0.5 the factor is 0.707 + 0.25 = 0.957; at percent 1
        // the second term clamps to 0, so the factor is exactly 1.
        transform.localScale = _startScale * (Mathf.Sin(Mathf.PI * _percent / 2) + Mathf.Clamp01(Mathf.Sin(Mathf.PI * 2 * (_percent - 0.25f))) * _overscale);
    }

    protected override void ApplyNewValue(bool newValue)
    {
        base.ApplyNewValue(newValue);
        if (newValue)
        {
            // A false value leaves the animation where it is.
            _percent = 0;
        }
    }
}

/*
 * Uses the same pop-in curve as PopIn. The scale runs from zero to the starting scale over
 * _duration seconds with overshoot, and it restarts on enable.
 */
using UnityEngine;

public class PopInScale : NguiBooleanBinding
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
        // At percent 1 the overshoot term clamps to zero, so the scale settles at exactly the
        // starting scale.
        transform.localScale = _startScale * (Mathf.Sin(Mathf.PI * _percent / 2) + Mathf.Clamp01(Mathf.Sin(Mathf.PI * 2 * (_percent - 0.25f))) * _overscale);
    }

    /// <summary>
    /// Any new value, true or false, restarts the pop; the value itself is not used.
    /// </summary>
    protected override void ApplyNewValue(bool newValue)
    {
        _percent = 0;
    }
}

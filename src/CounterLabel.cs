/*
 * Shows a number on the attached UILabel that glides toward a target value at constant speed. It
 * also reapplies a tint color every frame.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class CounterLabel : MonoBehaviour {

    public UILabel label { get; private set; }
    public Color color
    {
        get;
        set;
    }
    public float _duration = 2f;
    public string _format = "{0:n0}";

    private float _targetValue;
    private float _currentValue;
    private float _speed;

    public void SetValue(float value, bool animate = true)
    {
        _targetValue = value;
        if (animate == false)
        {
            _currentValue = value;
        }
        else
        {
            // Speed is chosen so any jump takes _duration seconds; from 0 to 1000 with 2 seconds
            // gives 500 per second.
            _speed = Mathf.Abs(_targetValue - _currentValue) / _duration;
        }
    }

    // Use this for initialization
    void Start()
    {
        label = GetComponent<UILabel>();
        // A default Color has alpha 0, so an unset color is taken from the label instead of making
        // the text invisible.
        if (color.a == 0)
        {
            color = label.color;
        }
    }

    // Update is called once per frame
    void Update()
    {
        _currentValue = Mathf.MoveTowards(_currentValue, _targetValue, _speed * Time.deltaTime);
        // Comma group separators from the n0 format become spaces, so 12345 is shown as "12 345".
        label.text = string.Format(_format, _currentValue).Replace(",", " ");
        label.color = color;
    }
}

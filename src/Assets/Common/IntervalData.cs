using System;

/// <summary>
/// One point of ManualHeightChanger's table: a physical screen height and the UIRoot height for it.
/// </summary>
[Serializable]
public class IntervalData
{
    public float height;
    public int value;
}

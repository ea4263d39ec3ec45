using EZData;
using UnityEngine;

/// <summary>
/// One tab of the debug window: the log lines of its type (all of them for All), shown in its colour.
/// </summary>
public class DebugPageContext : Context
{
    public OrbixLogType logType;

    readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

    readonly Property<Color> _privateColorMsgProperty = new Property<Color>();
    public Property<Color> ColorMsgProperty { get { return _privateColorMsgProperty; } }
    public Color ColorMsg { get { return ColorMsgProperty.GetValue(); } set { ColorMsgProperty.SetValue(value); } }

    // Name is the log type, Value the line.
    readonly Collection<StringPropertyContext> _privateMessages = new Collection<StringPropertyContext>(false);
    public Collection<StringPropertyContext> Messages { get { return _privateMessages; } }
}

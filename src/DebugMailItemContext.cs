/*
 * A bound pair of strings, ShortName and Email, so views showing the entry follow changes;
 * DebugWindowContext keeps these in its Emails list and in SelectedMail.
 */
using EZData;

/// <summary>
/// An address the debug window can send its log to.
/// </summary>
public class DebugMailItemContext : Context
{
    readonly Property<string> _privateShortNameProperty = new Property<string>();
    public Property<string> ShortNameProperty { get { return _privateShortNameProperty; } }
    public string ShortName { get { return ShortNameProperty.GetValue(); } set { ShortNameProperty.SetValue(value); } }

    readonly Property<string> _privateEmailProperty = new Property<string>();
    public Property<string> EmailProperty { get { return _privateEmailProperty; } }
    public string Email { get { return EmailProperty.GetValue(); } set { EmailProperty.SetValue(value); } }
}

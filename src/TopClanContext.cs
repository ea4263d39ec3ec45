/*
 * Extends ClanContext with leaderboard fields: CurrentPlace and DeltaPlace as bindable ints and
 * IsEmpty as a bindable flag. Each value lives in its own Property, so bound views follow changes
 * made through the setters. Nothing here derives one value from another.
 */
using EZData;

public class TopClanContext : ClanContext
{
    public TopClanContext()
    {
    }

    private readonly Property<int> _privateCurrentPlaceProperty = new Property<int>();
    public Property<int> CurrentPlaceProperty { get { return _privateCurrentPlaceProperty; } }
    public int CurrentPlace
    {
        get { return CurrentPlaceProperty.GetValue(); }
        set { CurrentPlaceProperty.SetValue(value); }
    }

    private readonly Property<int> _privateDeltaPlaceProperty = new Property<int>();
    public Property<int> DeltaPlaceProperty { get { return _privateDeltaPlaceProperty; } }
    public int DeltaPlace
    {
        get { return DeltaPlaceProperty.GetValue(); }
        set { DeltaPlaceProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsEmptyProperty = new Property<bool>();
    public Property<bool> IsEmptyProperty { get { return _privateIsEmptyProperty; } }
    public bool IsEmpty
    {
        get { return IsEmptyProperty.GetValue(); }
        set { IsEmptyProperty.SetValue(value); }
    }
}

/*
 * Leaderboard player row built on PlayerContext. It holds the name, place, change of place, win
 * and loss counts, clan name and icon, and the IsEmpty and IsYou flags. Each value is kept in its
 * own EZData Property, so bound views follow calls to the setters. The constructor subscribes to
 * the OnChange event of the inherited NameProperty when the row is created.
 */
using EZData;

public class TopPlayerContext : PlayerContext
{
    public TopPlayerContext()
    {
        this.NameProperty.OnChange += OnChangeNameProperty;
    }

    private void OnChangeNameProperty()
    {
    }

    /// <summary>
    /// PlayerName has its own Property, separate from the inherited NameProperty, so setting one
    /// leaves the other unchanged.
    /// </summary>
    private readonly Property<string> _privatePlayerNameProperty = new Property<string>();
    public Property<string> PlayerNameProperty { get { return _privatePlayerNameProperty; } }
    public string PlayerName
    {
        get { return PlayerNameProperty.GetValue(); }
        set { PlayerNameProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCurrentPlaceProperty = new Property<int>();
    public Property<int> CurrentPlaceProperty { get { return _privateCurrentPlaceProperty; } }
    public int CurrentPlace
    {
        get { return CurrentPlaceProperty.GetValue(); }
        set { CurrentPlaceProperty.SetValue(value); }
    }

    /// <summary>
    /// DeltaPlace is stored as given. Nothing here derives it from CurrentPlace, so whoever fills
    /// the row must set both.
    /// </summary>
    private readonly Property<int> _privateDeltaPlaceProperty = new Property<int>();
    public Property<int> DeltaPlaceProperty { get { return _privateDeltaPlaceProperty; } }
    public int DeltaPlace
    {
        get { return DeltaPlaceProperty.GetValue(); }
        set { DeltaPlaceProperty.SetValue(value); }
    }

    /// <summary>
    /// Wins and defeats are independent counters; no total or ratio is computed here.
    /// </summary>
    private readonly Property<int> _privateVictoryInBattleProperty = new Property<int>();
    public Property<int> VictoryInBattleProperty { get { return _privateVictoryInBattleProperty; } }
    public int VictoryInBattle
    {
        get { return VictoryInBattleProperty.GetValue(); }
        set { VictoryInBattleProperty.SetValue(value); }
    }

    private readonly Property<int> _privateDefeatsInBattlesProperty = new Property<int>();
    public Property<int> DefeatsInBattlesProperty { get { return _privateDefeatsInBattlesProperty; } }
    public int DefeatsInBattles
    {
        get { return DefeatsInBattlesProperty.GetValue(); }
        set { DefeatsInBattlesProperty.SetValue(value); }
    }

    /// <summary>
    /// Clan name and clan icon are separate strings, so a row can carry one without the other.
    /// </summary>
    private readonly Property<string> _privateClanNameProperty = new Property<string>();
    public Property<string> ClanNameProperty { get { return _privateClanNameProperty; } }
    public string ClanName
    {
        get { return ClanNameProperty.GetValue(); }
        set { ClanNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateClanIconProperty = new Property<string>();
    public Property<string> ClanIconProperty { get { return _privateClanIconProperty; } }
    public string ClanIcon
    {
        get { return ClanIconProperty.GetValue(); }
        set { ClanIconProperty.SetValue(value); }
    }

    /// <summary>
    /// IsEmpty and IsYou are plain flags set by whoever fills the row; this class never derives
    /// them from the other fields.
    /// </summary>
    private readonly Property<bool> _privateIsEmptyProperty = new Property<bool>();
    public Property<bool> IsEmptyProperty { get { return _privateIsEmptyProperty; } }
    public bool IsEmpty
    {
        get { return IsEmptyProperty.GetValue(); }
        set { IsEmptyProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsYouProperty = new Property<bool>();
    public Property<bool> IsYouProperty { get { return _privateIsYouProperty; } }
    public bool IsYou
    {
        get { return IsYouProperty.GetValue(); }
        set { IsYouProperty.SetValue(value); }
    }
}

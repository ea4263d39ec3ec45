/*
 * Holds the display data for one league as bindable values: icons, name key, cup range, demotion
 * limit, rank, season end time, top players, bonus lists and links to earlier and next leagues. It
 * only stores values, and no member derives one value from another, so callers keep related fields
 * consistent themselves.
 */
using EZData;

public class LeagueContext : Context
{
  private readonly Property<string> _privateIconProperty = new Property<string>();
  private readonly Property<string> _privateBigIconProperty = new Property<string>();
  private readonly Property<string> _privateNameKeyProperty = new Property<string>();
  /// <summary>
  /// Nothing here checks that MinCups does not exceed MaxCups.
  /// </summary>
  private readonly Property<int> _privateMinCupsProperty = new Property<int>();
  private readonly Property<int> _privateMaxCupsProperty = new Property<int>();
  private readonly Property<int> _privateDemotionLimitProperty = new Property<int>();
  /// <summary>
  /// Rank and LeagueRankRoman are stored separately. Setting Rank does not update the Roman form,
  /// so whoever fills this context sets both.
  /// </summary>
  private readonly Property<int> _privateRankProperty = new Property<int>();
  /// <summary>
  /// OldLeagues and NextLeague hold other LeagueContext instances, so leagues can form a chain. The
  /// collection field is readonly, so its contents are changed rather than the collection being
  /// replaced.
  /// </summary>
  private readonly Collection<LeagueContext> _privateOldLeagues = new Collection<LeagueContext>();
  /// <summary>
  /// Public so bindings can follow the nested next league. The NextLeague property reads and writes
  /// its Value.
  /// </summary>
  public readonly VariableContext<LeagueContext> NextLeagueEzVariableContext = new VariableContext<LeagueContext>();
  /// <summary>
  /// SeasonEndTime and SeasonEndTimeStr are independent. Updating the number leaves the string as
  /// it was until the string is set too.
  /// </summary>
  private readonly Property<float> _privateSeasonEndTimeProperty = new Property<float>();
  private readonly Property<string> _privateSeasonEndTimeStrProperty = new Property<string>();
  private readonly Collection<TopPlayerContext> _privateTopPlayers = new Collection<TopPlayerContext>();
  /// <summary>
  /// Bonus and BonusInChampion are separate lists of PriceContext entries, and filling one does not
  /// touch the other.
  /// </summary>
  private readonly Collection<PriceContext> _privateBonus = new Collection<PriceContext>();
  private readonly Property<bool> _privateIsVisiblePropProperty = new Property<bool>();
  private readonly Collection<PriceContext> _privateBonusInChampion = new Collection<PriceContext>();
  /// <summary>
  /// IsLastLeague is its own flag and is not derived from NextLeague being null.
  /// </summary>
  private readonly Property<bool> _privateIsLastLeagueProperty = new Property<bool>();
  private readonly Property<string> _privateLeagueRankRomanProperty = new Property<string>();

  /// <summary>
  /// Each Property&lt;T&gt; getter returns the same readonly object every time, and each plain
  /// property reads or writes through it.
  /// </summary>
  public Property<string> IconProperty
  {
    get { return _privateIconProperty; }
  }

  public string Icon
  {
    get { return IconProperty.GetValue(); }
    set { IconProperty.SetValue(value); }
  }

  public Property<string> BigIconProperty
  {
    get { return _privateBigIconProperty; }
  }

  public string BigIcon
  {
    get { return BigIconProperty.GetValue(); }
    set { BigIconProperty.SetValue(value); }
  }

  public Property<string> NameKeyProperty
  {
    get { return _privateNameKeyProperty; }
  }

  public string NameKey
  {
    get { return NameKeyProperty.GetValue(); }
    set { NameKeyProperty.SetValue(value); }
  }

  public Property<int> MinCupsProperty
  {
    get { return _privateMinCupsProperty; }
  }

  public int MinCups
  {
    get { return MinCupsProperty.GetValue(); }
    set { MinCupsProperty.SetValue(value); }
  }

  public Property<int> MaxCupsProperty
  {
    get { return _privateMaxCupsProperty; }
  }

  public int MaxCups
  {
    get { return MaxCupsProperty.GetValue(); }
    set { MaxCupsProperty.SetValue(value); }
  }

  public Property<int> DemotionLimitProperty
  {
    get { return _privateDemotionLimitProperty; }
  }

  public int DemotionLimit
  {
    get { return DemotionLimitProperty.GetValue(); }
    set { DemotionLimitProperty.SetValue(value); }
  }

  public Property<int> RankProperty
  {
    get { return _privateRankProperty; }
  }

  public int Rank
  {
    get { return RankProperty.GetValue(); }
    set { RankProperty.SetValue(value); }
  }

  public Collection<LeagueContext> OldLeagues
  {
    get { return _privateOldLeagues; }
  }

  /// <summary>
  /// Assigning replaces only the Value inside the readonly VariableContext, so the instance that
  /// bindings reach stays the same.
  /// </summary>
  public LeagueContext NextLeague
  {
    get { return NextLeagueEzVariableContext.Value; }
    set { NextLeagueEzVariableContext.Value = value; }
  }

  public Property<float> SeasonEndTimeProperty
  {
    get { return _privateSeasonEndTimeProperty; }
  }

  public float SeasonEndTime
  {
    get { return SeasonEndTimeProperty.GetValue(); }
    set { SeasonEndTimeProperty.SetValue(value); }
  }

  public Property<string> SeasonEndTimeStrProperty
  {
    get { return _privateSeasonEndTimeStrProperty; }
  }

  public string SeasonEndTimeStr
  {
    get { return SeasonEndTimeStrProperty.GetValue(); }
    set { SeasonEndTimeStrProperty.SetValue(value); }
  }

  public Collection<TopPlayerContext> TopPlayers
  {
    get { return _privateTopPlayers; }
  }

  public Collection<PriceContext> Bonus
  {
    get { return _privateBonus; }
  }

  public Property<bool> IsVisiblePropProperty
  {
    get { return _privateIsVisiblePropProperty; }
  }

  public bool IsVisibleProp
  {
    get { return IsVisiblePropProperty.GetValue(); }
    set { IsVisiblePropProperty.SetValue(value); }
  }

  public Collection<PriceContext> BonusInChampion
  {
    get { return _privateBonusInChampion; }
  }

  public Property<bool> IsLastLeagueProperty
  {
    get { return _privateIsLastLeagueProperty; }
  }

  public bool IsLastLeague
  {
    get { return IsLastLeagueProperty.GetValue(); }
    set { IsLastLeagueProperty.SetValue(value); }
  }

  public Property<string> LeagueRankRomanProperty
  {
    get { return _privateLeagueRankRomanProperty; }
  }

  public string LeagueRankRoman
  {
    get { return LeagueRankRomanProperty.GetValue(); }
    set { LeagueRankRomanProperty.SetValue(value); }
  }
}

/*
 * Holds the battle result screen's values as EZData properties for the UI to bind to. Init copies
 * one battle's IBattleStats into them, turning the damage fraction into a whole percent.
 */
using EZData;
using ru.albevex.orbix.attack;

/// <summary>
/// The battle result screen: win or loss, stars, damage in percent and cups, copied from the battle's stats.
/// </summary>
public class AttackVictoryScreenContext : Context
{
	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
	public Property<bool> VictoryProperty { get { return this._privateVictoryProperty; } }
	public bool Victory { get { return VictoryProperty.GetValue(); } set { VictoryProperty.SetValue(value); } }

	private readonly Property<int> _privateStarsProperty = new Property<int>();
	public Property<int> StarsProperty { get { return this._privateStarsProperty; } }
	public int Stars { get { return StarsProperty.GetValue(); } set { StarsProperty.SetValue(value); } }

	private readonly Property<int> _privateDamagePercentProperty = new Property<int>();
	public Property<int> DamagePercentProperty { get { return this._privateDamagePercentProperty; } }
	public int DamagePercent { get { return DamagePercentProperty.GetValue(); } set { DamagePercentProperty.SetValue(value); } }

	private readonly Property<int> _privateCupsEarnedProperty = new Property<int>();
	public Property<int> CupsEarnedProperty { get { return this._privateCupsEarnedProperty; } }
	public int CupsEarned { get { return CupsEarnedProperty.GetValue(); } set { CupsEarnedProperty.SetValue(value); } }

	/// <summary>
	/// Each call overwrites all four values, so the same context can show the next battle. The int
	/// cast drops the fraction, so 0.999 shows as 99.
	/// </summary>
	public void Init(IBattleStats stats)
	{
		Victory = stats.Victory;
		Stars = stats.Stars;
		// 0.45 damage shows as 45.
		DamagePercent = (int)(stats.DamagePercent * 100);
		CupsEarned = stats.CupsEarned;
	}
}

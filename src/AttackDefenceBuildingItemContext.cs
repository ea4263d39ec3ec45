/*
 * Bindable view model for one defence building choice on the attack screen, holding the building
 * data plus sprite, count, weapon id, weapon level and mana cost properties. AttackContext creates
 * one per defense building with Count 1 and sums Count to decide whether a turn starts the battle.
 */
using EZData;

public class AttackDefenceBuildingItemContext : Context{
	/// <summary>
	/// Plain field, not wrapped in a Property like the values below.
	/// </summary>
	public ru.albevex.orbix.external.models.DefenseBuildingData data;

	private readonly Property<string> _privateSpriteNameProperty = new Property<string>();
	public Property<string> SpriteNameProperty{get { return this._privateSpriteNameProperty; }}
		
	public string SpriteName
	{
		get { return SpriteNameProperty.GetValue(); }
		set { SpriteNameProperty.SetValue(value); }
	}
		
	private readonly Property<int> _privateCountProperty = new Property<int>();
	public Property<int> CountProperty{get { return this._privateCountProperty; }}
		
	public int Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}
		
	private readonly Property<int> _privateWeaponLvlProperty = new Property<int>();
	public Property<int> WeaponLvlProperty{get { return this._privateWeaponLvlProperty; }}
		
	public int WeaponLvl
	{
		get { return WeaponLvlProperty.GetValue(); }
		set { WeaponLvlProperty.SetValue(value); }
	}
		
	private readonly Property<int> _privateWeaponIdProperty = new Property<int>();
	public Property<int> WeaponIdProperty{get { return this._privateWeaponIdProperty; }}
		
	public int WeaponId
	{
		get { return WeaponIdProperty.GetValue(); }
		set { WeaponIdProperty.SetValue(value); }
	}
		
	private readonly Property<int> _privateManaCostProperty = new Property<int>();
	public Property<int> ManaCostProperty{get { return this._privateManaCostProperty; }}
		
	public int ManaCost
	{
		get { return ManaCostProperty.GetValue(); }
		set { ManaCostProperty.SetValue(value); }
	}

	
	/// <summary>
	/// True only while Count is above zero, so a count of 0 or below gives false.
	/// </summary>
	public bool CheckCount()
	{
		return Count > 0;
	}
}

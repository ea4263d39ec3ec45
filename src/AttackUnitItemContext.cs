using EZData;

/// <summary>
/// One unit entry in the battle list: icon, units left to drop and the mana one drop costs. Null data is the clan castle entry.
/// </summary>
public class AttackUnitItemContext : Context
{
	public ru.albevex.orbix.external.models.UnitData data;

	private readonly Property<string> _privateSpriteNameProperty = new Property<string>();
	public Property<string> SpriteNameProperty { get { return this._privateSpriteNameProperty; } }
	public string SpriteName { get { return SpriteNameProperty.GetValue(); } set { SpriteNameProperty.SetValue(value); } }

	private readonly Property<int> _privateCountProperty = new Property<int>();
	public Property<int> CountProperty { get { return this._privateCountProperty; } }
	public int Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

	private readonly Property<int> _privateManaCostProperty = new Property<int>();
	public Property<int> ManaCostProperty { get { return this._privateManaCostProperty; } }
	public int ManaCost { get { return ManaCostProperty.GetValue(); } set { ManaCostProperty.SetValue(value); } }

	public bool CheckCount()
	{
		return Count > 0;
	}
}

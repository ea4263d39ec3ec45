using EZData;
using UnityEngine;

/// <summary>
/// One spell entry in the battle list: icon, mana cost, and the cooldown started when a spell of its type is cast.
/// </summary>
public class AttackSpellItemContext : Context
{
	public ru.albevex.orbix.external.models.SpellData data;
	public int TypeId;
	private float cooldownEnd;

	private readonly Property<string> _privateSpriteNameProperty = new Property<string>();
	public Property<string> SpriteNameProperty { get { return this._privateSpriteNameProperty; } }
	public string SpriteName { get { return SpriteNameProperty.GetValue(); } set { SpriteNameProperty.SetValue(value); } }

	private readonly Property<int> _privateManaCostProperty = new Property<int>();
	public Property<int> ManaCostProperty { get { return this._privateManaCostProperty; } }
	public int ManaCost { get { return ManaCostProperty.GetValue(); } set { ManaCostProperty.SetValue(value); } }

	// Seconds; bound to SpellCooldown, which sweeps the icon.
	private readonly Property<float> _privateSpellCooldownProperty = new Property<float>();
	public Property<float> SpellCooldownProperty { get { return this._privateSpellCooldownProperty; } }
	public float SpellCooldown { get { return SpellCooldownProperty.GetValue(); } set { SpellCooldownProperty.SetValue(value); } }

	public void StartCooldown()
	{
		cooldownEnd = Time.time + SpellCooldown;
	}

	public bool IsSpellOnCooldown()
	{
		return Time.time < cooldownEnd;
	}
}

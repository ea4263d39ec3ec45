/*
 * Logic for one card in the attack view. A constructor hook keeps IsLock in step with LockTime,
 * and Init copies another card's whole state into this one. SwapCard either copies at once or
 * hands the incoming card to a swap-animation listener. The card colour shows whether the current
 * mana covers the cost.
 */
using System;
using Assets.Common.Extensions;
using Assets.GUI.src.ndata;
using EZData;
using ru.albevex.orbix.external.models;


public partial class AttackCardItemContext : Context 
{
	public AttackCardItemContext() 
	{
		LockTimeProperty.OnChange += OnChangeLockTimeProperty;
	}

	public void Init(AttackCardItemContext item)
	{
		CardCount = item.CardCount;
		Count = item.Count;
		IsLock = item.IsLock;
		Level = item.Level;
		LevelStr = item.LevelStr;
		LevelStrColor = item.LevelStrColor;
		BgLevel = item.BgLevel;
		// Assigning LockTime can re-derive IsLock through the handler hooked in the constructor,
		// overriding the value copied just above.
		LockTime = item.LockTime;
		ManaCost = item.ManaCost;
		Num = item.Num;
		ParentContext = item.ParentContext;
		RareCard = item.RareCard;
		SpriteName = item.SpriteName;
		Use32Bit = item.Use32Bit;
		WeapoBgSpriteName = item.WeapoBgSpriteName;
		WeaponSpriteName = item.WeaponSpriteName;
		buildingData = item.buildingData;
		isBuilding = item.isBuilding;
		isSpell = item.isSpell;
		isIsland = item.isIsland;
		isUnit = item.isUnit;
		islandsType = item.islandsType;
		layer = item.layer;
		pos = item.pos;
		spellData = item.spellData;
		unitData = item.unitData;
		weaponData = item.weaponData;
	    InitCardColor();
	}

    public void InitCardColor()
    {
        var context = RootModel.instance.rootContext.AttackPVP;
        // A cost of 3 with 3 mana gives white. A cost of 4 with 3 mana gives black.
        if (ManaCost <= context.ManaCount)
            CardColor = UnityEngine.Color.white;
        else
            CardColor = UnityEngine.Color.black;
    }

	public void SwapCard(AttackCardItemContext item)
	{
		// When either card has a CardCount of 0, the copy happens immediately. Otherwise newItem
		// holds the incoming card and this card's data stays unchanged here.
		if (item.CardCount == 0 || CardCount == 0)
		{
			Init(item);
		} else
		{
			newItem = item;
			ShowSwapCardAnim = true;
			Assets.Common.Extensions.Extensions.TryCall(OnSwap);
		}
	}

	private void OnChangeLockTimeProperty()
	{
		// Any nonzero LockTime locks, negative values included: -0.5 locks and 0 unlocks.
		IsLock = Math.Abs(LockTime) > 0f;
	}
}

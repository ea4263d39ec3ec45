/*
 * Fills the armory card list. Slot 0 shows the island for the user's island level, and the
 * following slots hold defence weapons sorted by MinTHLevel, then ResearcherLevel, then TypeID.
 * Items are reused in place rather than cleared. Init can then select the island slot.
 */
using EZData;
using System;
using System.Linq;
using ru.albevex.orbix.external.models;
using src.Windows.BattleDeckSettings;
using IoC;

public partial class ArmoryWindowContext : Context 
{
	[Inject]
	public ru.albevex.orbix.world.common.IGameDataManager GameDataManager { private get; set; }

	[Inject]
	public ru.albevex.orbix.world.managers.IUserProfileManager UserProfileManager { private get; set; }

	[Inject]
	public IoC.IContainer Container { private get; set; }

	public void Init(bool changeSelected = true)
	{
		UpdateCardItems();
		if (changeSelected)
		{
			// Selecting points SelectedCard at slot 0, runs that item's click handler and flags
			// it. Other items' IsSelected flags are not reset here.
			SelectedCard = CardItems.GetItem(0);
			CardItems.GetItem(0).OnClick();
			CardItems.SelectItem (0);
			CardItems.GetItem(0).IsSelected = true;

		}
	}

	private static Comparison<WeaponData> WeaponDataComparison = (a, b) =>
	{
		int rez = a.MinTHLevel.CompareTo(b.MinTHLevel);
		if(rez == 0)
			rez = a.ResearcherLevel.CompareTo(b.ResearcherLevel);
		if(rez == 0)
			rez = a.TypeID.CompareTo(b.TypeID);
		return rez;
	};
	
	private void UpdateCardItems()
	{
		var items = GameDataManager.GetAllDefenceWeapon(UserProfileManager.GetWeaponLevelMap());
		items.Sort(WeaponDataComparison);

		// A new island item is created on every call but kept only when slot 0 is empty. Otherwise
		// the existing one is reused and re-initialised.
		ArmoryItemContext item1 = new ArmoryItemContext();
		IslandData iland = GameDataManager.GetIsland(UserProfileManager.GetIslandLevel());

		if (CardItems.GetItem(0) == null)
		{
            Container.Inject(item1);
			CardItems.Add(item1);
		} else
		{
			item1 = CardItems.GetItem(0);
		}

		item1.Init(iland, false);


		// Weapon i-1 goes into slot i, so 4 weapons fill slots 1 to 4 and give a count of 5 on a
		// first build. Items past the last weapon from an earlier, longer list stay in place and
		// still count.
		for (int i = 1; i <= items.Count; i++)
		{
			ArmoryItemContext item = null;
			WeaponData weaponData = items[i - 1];
			if (i >= CardItems.Count)
			{
				item = new ArmoryItemContext();
				Container.Inject(item);
				CardItems.Add(item);
			} else
			{
				item = CardItems.GetItem(i);
			}

			item.Init(weaponData, false);
		}
		CountCardItems = CardItems.Count;
	}


}

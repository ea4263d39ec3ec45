/*
 * Builds the spell card list for a bound view and keeps one card selected. Init reads the selected
 * spell's TypeID, rebuilds the list from spell data for the user's spell levels, then reselects
 * that TypeID or picks the first card, and last refreshes the tutorial arrow flag. The list is
 * padded with empty placeholder items so it holds at least ten entries.
 */
using EZData;
using System;
using System.Linq;
using ru.albevex.orbix.external.models;
using src.Windows.BattleDeckSettings;
using IoC;
using ru.albevex.orbix.tutorial;

public partial class AlchemistWindowContext : Context 
{
	/// <summary>
	/// Injected members have private getters, so only the container can set them. Init uses all of
	/// them except TutorialController before reaching UpdateIsShowArrowUse, so they must be set
	/// before it runs.
	/// </summary>
	[Inject]
	public ru.albevex.orbix.world.common.IGameDataManager GameDataManager { private get; set; }
	[Inject]
	public ru.albevex.orbix.world.managers.IBattleDeckManager BattleDeckManager { private get; set; }
	[Inject]
	public ru.albevex.orbix.world.managers.IUserProfileManager UserProfileManager { private get; set; }
	[Inject]
	public IoC.IContainer Container { private get; set; }
	[Inject]
	public ITutorialController TutorialController { private get; set; }

	public void UpdateIsShowArrowUse()
	{
		IsShowArrowUse = TutorialController.IsShowArrowInDeckSetting();
	}

	public void Init(bool changeSelected = true)
	{
		// With no current selection there is no TypeID to restore, so a default pick is forced.
		if (CardItems.SelectedIndex == -1)
		{
			changeSelected = true;
		}
		// The TypeID must be read before UpdateCardItems, because that call clears the collection
		// and the old selected item is lost.
		int id = changeSelected ? 0 : CardItems.GetItem(CardItems.SelectedIndex).spellData.TypeID;
		UpdateCardItems();
		if (changeSelected)
		{
			DefaultSelect();
		} else
		{
			SelectCard(id);
		}

		UpdateIsShowArrowUse();
	}

	private void DefaultSelect()
	{
		// A placeholder at index 0 has no spellData, so an empty spell list leaves nothing
		// selected.
		var first = CardItems.GetItem(0).spellData;
		if (first != null)
		{
			SelectCard(first.TypeID);
		}
	}

	/// <summary>
	/// Sorts by MinTHLevel ascending, then by TypeID. For example, (level 2, id 5) and (level 2, id
	/// 3) put id 3 first.
	/// </summary>
	private static Comparison<SpellData> SpellDataComparison = (a, b) =>
	{
		if(a.MinTHLevel == b.MinTHLevel)
			return a.TypeID.CompareTo(b.TypeID);
		return a.MinTHLevel.CompareTo(b.MinTHLevel);
	};
	
	private void UpdateCardItems()
	{
		var items = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap());
		items.Sort(SpellDataComparison);
		CardItems.Clear();

		// This sets a floor of 10 slots. Three spells give 3 spell items plus 7 placeholders, as
		// long as GetItem returns null past the end. Twelve spells give 12 items and no
		// placeholders, because padding only runs while Count is under 10.
		var maxcount = items.Count > 10 ? items.Count : 10;
		for (int i = 0; i <= maxcount; i++)
		{
			SpellCardItemContext item = null;
			if (i < items.Count)
			{
				SpellData spell = items[i];
				if (i >= CardItems.Count)
				{
					item = new SpellCardItemContext();
					Container.Inject(item);
					CardItems.Add(item);
				} else
				{
					item = CardItems.GetItem(i);
				}

				item.Init(spell, false);
			} else if (CardItems.GetItem(i) == null && CardItems.Count < 10)
			{
				// Placeholders are not injected and carry no spell data. They only fill the grid.
				item = new SpellCardItemContext();
				item.IsEmpty = true;
				CardItems.Add(item);
			}
		}
		CountCardItems = CardItems.Count;
	}

	/// <summary>
	/// Flags every item whose spell TypeID matches and clears IsSelected on all others,
	/// placeholders included. If nothing matches, every item is deselected but SelectedCard keeps
	/// its previous value.
	/// </summary>
	public void SelectCard(int id)
	{
		for (int i = 0; i < CardItems.Count; i++)
		{
			if (CardItems.GetItem(i).spellData != null && CardItems.GetItem(i).spellData.TypeID == id)
			{
				SelectedCard = CardItems.GetItem(i);
				CardItems.SelectItem(i);
				CardItems.GetItem(i).IsSelected = true;
			} else
			{
				CardItems.GetItem(i).IsSelected = false;
			}
		}

	}


}

/*
 * Armory card in the change-weapon list for a defense building. Init computes a UseState from the
 * card's Status and the selected sector's building: unavailable for hero, armory or wrong-building
 * statuses, already used when the building carries this weapon, too low a level when the building
 * is below the weapon's minimum level, and usable otherwise. Use then either swaps the weapon,
 * re-initialises the list and fires OnWeaponUse, or shows the matching red message. A click
 * selects every non-empty list item with this weapon type and deselects the rest.
 */
using Assets.Common.Extensions;
using EZData;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;

namespace src.Windows.BattleDeckSettings
{
	public class ChangeWeaponItemContext : ArmoryItemContext
	{
		/// <summary>
		/// UseState codes: GetUseState returns one of them and Use switches on it.
		/// </summary>
		private const int USE_CHANGE_WEAPON = 0;
		private const int USE_CHANGE_WEAPON_WEAPON_USED = 1;
		private const int USE_CHANGE_WEAPON_WEAPON_OLD_LVL = 2;
		private const int USE_CHANGE_WEAPON_UNVAILABLE = 3;

		/// <summary>
		/// Status values that block the change; any other Status goes on to the building checks.
		/// </summary>
		private const int DESC_STATUS_HERO = 1;
		private const int DESC_STATUS_ARMORY = 2;
		private const int DESC_STATUS_WRONG_BUILDING = 6;

		private readonly global::EZData.Property<bool> _privateIsChangeWeaponItemProperty = new global::EZData.Property<bool>();
		public global::EZData.Property<bool> IsChangeWeaponItemProperty
		{
			get { return _privateIsChangeWeaponItemProperty; }
		}

		public bool IsChangeWeaponItem
		{
			get { return IsChangeWeaponItemProperty.GetValue(); }
			set { IsChangeWeaponItemProperty.SetValue(value); }
		}

		public override void OnClick()
		{
			// Info cards and empty slots ignore clicks.
			if (IsInfoCard) return;
			if (!IsEmpty)
			{
				IsSelected = true;
				this.GetRootContext().ChangeWeapon.SelectedCard = this;
				for (int i = 0; i < this.GetRootContext().ChangeWeapon.CardItems.Count; i++)
				{
					if (!this.GetRootContext().ChangeWeapon.CardItems.GetItem(i).IsEmpty &&
					    this.GetRootContext().ChangeWeapon.CardItems.GetItem(i).weaponData.TypeID == weaponData.TypeID)
					{
						// Items sharing this weapon type are selected through the list, and all
						// others are cleared.
						this.GetRootContext().ChangeWeapon.CardItems.SelectItem(i);
					}
					else
					{
						this.GetRootContext().ChangeWeapon.CardItems.GetItem(i).IsSelected = false;
					}
				}
			}
		}

		[IoC.Inject]
		public global::src.Interfaces.ISectorUIManager SectorUIManager { protected get; set; }
		private readonly global::EZData.Property<int> _privateUseStateProperty = new global::EZData.Property<int>();
		public global::EZData.Property<int> UseStateProperty
		{
			get { return _privateUseStateProperty; }
		}

		public int UseState
		{
			get { return UseStateProperty.GetValue(); }
			set { UseStateProperty.SetValue(value); }
		}

		/// <summary>
		/// SectorUIManager must be injected and a sector selected before this call, because
		/// GetUseState reads the selected sector's building.
		/// </summary>
		public void Init(WeaponData data)
		{
			Init(data, false);
			IsChangeWeaponItem = true;
			UseState = GetUseState();
		}

		private int GetUseState()
		{
			// The as-cast gives null for a building that is not a defense building, and d is
			// dereferenced once the Status checks pass.
			var d = SectorUIManager.GetSelectedSector().GetBuilding() as IDefenseBuilding;
			if (Status == DESC_STATUS_HERO || Status == DESC_STATUS_ARMORY || Status == DESC_STATUS_WRONG_BUILDING)
				return USE_CHANGE_WEAPON_UNVAILABLE;
			if (d.GetWeaponId() == weaponData.TypeID)
				return USE_CHANGE_WEAPON_WEAPON_USED;
			var oldLvlWeaponId = GameDataManager.GetMinLvlBuildingForWeapon(weaponData.TypeID, d.GetId());
			// For example, a minimum of 4 against a level 3 building gives the old-level state,
			// while 3 against 3 passes.
			if (oldLvlWeaponId > d.Level())
				return USE_CHANGE_WEAPON_WEAPON_OLD_LVL;
			return USE_CHANGE_WEAPON;
		}

		public void Use()
		{
			switch (UseState)
			{
				case USE_CHANGE_WEAPON:
					// Swaps the weapon on the building, rebuilds the change-weapon list with
					// Init(false), then invokes OnWeaponUse.
					var d = SectorUIManager.GetSelectedSector().GetBuilding() as IDefenseBuilding;
					BattleDeckManager.ChangeWeapon(d, weaponData.TypeID);
					this.GetRootContext().ChangeWeapon.Init(false);
					BattleDeckManager.OnWeaponUse.TryCall();
					break;
				case USE_CHANGE_WEAPON_WEAPON_USED:
					MainMenuController.Instance.ShowMessageRed(Localization.Get("ChangeWeaponUsed"));
					break;
				case USE_CHANGE_WEAPON_WEAPON_OLD_LVL:
					d = SectorUIManager.GetSelectedSector().GetBuilding() as IDefenseBuilding;
					// The minimum level is looked up again so it can be formatted into the
					// message.
					var minLvl = GameDataManager.GetMinLvlBuildingForWeapon(weaponData.TypeID, d.GetId());
					MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("ChangeWeaponMinLvl"), minLvl));
					break;
				case USE_CHANGE_WEAPON_UNVAILABLE:
					// Each blocking Status gets its own message; the hero and wrong-building
					// messages show the required town hall level.
					switch (Status)
					{
						case DESC_STATUS_HERO:
							MainMenuController.Instance.ShowMessageRed(
								string.Format(Localization.Get("OpenOnBuildingLvl"), firstLevelWeaponData.MinTHLevel));
							break;
						case DESC_STATUS_ARMORY:
							MainMenuController.Instance.ShowMessageRed(Localization.Get("NotFound"));
							break;
						case DESC_STATUS_WRONG_BUILDING:
							MainMenuController.Instance.ShowMessageRed(
								string.Format(Localization.Get("OpenOnBuildingLvl"),
									GameDataManager.GetDefenseBuildingOfWeaponId(weaponData.TypeID).TownHallLevel));
							break;
					}
					break;
			}
		}

		public void OnClickInfo()
		{
			// Hero and armory statuses get the same messages as in Use; any other status keeps the
			// base info behaviour.
			switch (Status)
			{
				case DESC_STATUS_HERO:
					MainMenuController.Instance.ShowMessageRed(
						string.Format(Localization.Get("OpenOnBuildingLvl"), firstLevelWeaponData.MinTHLevel));
					break;
				case DESC_STATUS_ARMORY:
					MainMenuController.Instance.ShowMessageRed(Localization.Get("NotFound"));
					break;
				default:
					base.OnClickInfo();
					break;
			}
		}
	}
}

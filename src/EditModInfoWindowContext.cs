/*
 * Backs the edit-mode info window with bound properties. Init copies the building chosen in the
 * sector UI into these properties, and Applay writes the edited chest id, level and stored amount
 * back to that building. Levels are saved and loaded as JSON files named from CurrentLevel.
 * CacheCurrentPlanet keeps the same JSON in memory so LoadCachePlanet can restore the planet
 * through the same ReadPlanet path. StartTestAttack caches the planet first, then fills the root
 * attack context with units, spells and mana and starts a battle on the edited planet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Extensions;
using EZData;
using LitJson;
using ru.albevex.orbix;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.utils;
using src.Interfaces;
using UnityEngine;

public class EditModInfoWindowContext : Context, IoC.IInitialize
{
	/// <summary>
	/// JSON written by CacheCurrentPlanet and read back by LoadCachePlanet; it stays null until
	/// CacheCurrentPlanet has run.
	/// </summary>
	private string cacheCurrentPlanet;

	/// <summary>
	/// Inclusive bounds for CurrentLevel; BackLevel and NextLevel wrap between them, so the level
	/// files used run from level1 to level20.
	/// </summary>
	private int minLevel = 1;

	private int maxLevel = 20;

	[IoC.Inject]
	public ISectorUIManager SectorUiManager
	{
		protected get;
		set;
	}

	[IoC.Inject]
	public IProfiles Profiles
	{
		protected get;
		set;
	}

	[IoC.Inject]
	public ConvertServerType ConvertServerType { private get; set; }

	[IoC.Inject]
	public IPlanetManager PlanetManager { private get; set; }

	[IoC.Inject]
	public GameManager GameManager { private get; set; }

	[IoC.Inject]
	public IGameDataManager GameDataManager { private get; set; }

	[IoC.Inject]
	public IAttackManager AttackManager { get; set; }

	[IoC.Inject]
	public INdataContextFactory NDataContextFactory { private get; set; }

	[IoC.Inject]
	public IUserProfileManager UserProfileManager
	{
		protected get;
		set;
	}

	[IoC.Inject]
	public ICooldownManager CooldownManager
	{
		protected get;
		set;
	}

	[IoC.Inject]
	public ISpawnUnitManager SpawnUnitManager
	{
		protected get;
		set;
	}

	[IoC.Inject]
	public IBattleDeckManager BattleDeckManager
	{
		protected get;
		set;
	}

	[IoC.Inject]
	public ITargetManager TargetManager
	{
		protected get;
		set;
	}

	private MainMenuController mmController => MainMenuController.Instance;

	public Property<int> CurrentLevelProperty { get; } = new Property<int>();

	public int CurrentLevel
	{
		get
		{
			return CurrentLevelProperty.GetValue();
		}
		set
		{
			CurrentLevelProperty.SetValue(value);
		}
	}

	public Property<int> BuildingLevelProperty { get; } = new Property<int>();

	public int BuildingLevel
	{
		get
		{
			return BuildingLevelProperty.GetValue();
		}
		set
		{
			BuildingLevelProperty.SetValue(value);
		}
	}

	public Property<string> BuildingNameProperty { get; } = new Property<string>();

	public string BuildingName
	{
		get
		{
			return BuildingNameProperty.GetValue();
		}
		set
		{
			BuildingNameProperty.SetValue(value);
		}
	}

	public Property<bool> IsTownhallBuildingProperty { get; } = new Property<bool>();

	public bool IsTownhallBuilding
	{
		get
		{
			return IsTownhallBuildingProperty.GetValue();
		}
		set
		{
			IsTownhallBuildingProperty.SetValue(value);
		}
	}

	public Property<bool> IsClanCastleBuilldingProperty { get; } = new Property<bool>();

	public bool IsClanCastleBuillding
	{
		get
		{
			return IsClanCastleBuilldingProperty.GetValue();
		}
		set
		{
			IsClanCastleBuilldingProperty.SetValue(value);
		}
	}

	public Property<bool> IsProductionBuildingProperty { get; } = new Property<bool>();

	public bool IsProductionBuilding
	{
		get
		{
			return IsProductionBuildingProperty.GetValue();
		}
		set
		{
			IsProductionBuildingProperty.SetValue(value);
		}
	}

	public Property<int> CollectValueProperty { get; } = new Property<int>();

	public int CollectValue
	{
		get
		{
			return CollectValueProperty.GetValue();
		}
		set
		{
			CollectValueProperty.SetValue(value);
		}
	}

	public Property<int> MaxCollectValueProperty { get; } = new Property<int>();

	public int MaxCollectValue
	{
		get
		{
			return MaxCollectValueProperty.GetValue();
		}
		set
		{
			MaxCollectValueProperty.SetValue(value);
		}
	}

	public Property<string> CollectResIconProperty { get; } = new Property<string>();

	public string CollectResIcon
	{
		get
		{
			return CollectResIconProperty.GetValue();
		}
		set
		{
			CollectResIconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Boss choices for the level; InitWindowConsole fills it once, and the selected item's Id is
	/// stored as bossId when the planet is saved or cached.
	/// </summary>
	public Collection<BossIds> BossIds { get; } = new Collection<BossIds>(true);

	public Property<string> CurrnetBossIdProperty { get; } = new Property<string>();

	public string CurrnetBossId
	{
		get
		{
			return CurrnetBossIdProperty.GetValue();
		}
		set
		{
			CurrnetBossIdProperty.SetValue(value);
		}
	}

	public Property<int> ChestIdProperty { get; } = new Property<int>();

	public int ChestId
	{
		get
		{
			return ChestIdProperty.GetValue();
		}
		set
		{
			ChestIdProperty.SetValue(value);
		}
	}

	public EditModInfoWindowContext()
		: base()
	{
		// Starts at minLevel so that GetLevelPath points at level1.json before any navigation.
		CurrentLevel = minLevel;
	}

	private UnitData GetUnitData(int unitId, int unitLevel)
	{
		return GameDataManager.GetUnit(unitId, unitLevel);
	}

	public void OpenChackUnits()
	{
		UnityEngine.Debug.LogError("OpenChackUnits");
	}

	public void OnInject()
	{
	}

	public void InitWindowConsole()
	{
		// Filling only when empty keeps repeated calls from adding duplicate boss entries.
		if (BossIds.Count == 0)
		{
			// The Id -1 entry means no boss and matches the -1 that GetSelectedBossId returns for
			// an empty list.
			BossIds.Add(new BossIds
			{
				Id = -1,
				Name = "none"
			});
			List<UnitData> allUnits = GameDataManager.GetAllUnits();
			foreach (UnitData unit in allUnits)
			{
				if (unit.TargetType == TargetTypeEnum.Boss)
				{
					BossIds.Add(new BossIds
					{
						Id = unit.TypeID,
						Name = unit.NameKey
					});
				}
			}
		}
	}

	public void Init()
	{
		// The building must not be null, since it is dereferenced straight away; all of the later
		// reads depend on it.
		IBuilding building = SectorUiManager.GetBuilding();
		BuildingLevel = building.GetLevel();
		BuildingName = building.GetName();
		ChestId = building.GetChestId();
		IsClanCastleBuillding = building is ClanCastleBuillding;
		IsTownhallBuilding = building is TownhallBuilding;
		IsProductionBuilding = building is ProductionBuilding;
		// The as-cast gives null for other building types, so productionBuilding is used only
		// inside the IsProductionBuilding branch.
		ProductionBuilding productionBuilding = building as ProductionBuilding;
		if (IsProductionBuilding)
		{
			CollectValue = (int)productionBuilding.GetStoredAmount();
			ResourceType producedResourceType = productionBuilding.GetProducedResourceType();
			// The enum value's name is appended, so the icon name follows the produced resource
			// type.
			CollectResIcon = "Icon_Single_" + producedResourceType;
			// The maximum comes from the capacity entry for the same resource type whose stored
			// amount was read above.
			MaxCollectValue = productionBuilding.GetStorageCapacity()[producedResourceType];
		}
	}

	/// <summary>
	/// Writes the edited values back to the building chosen in the sector UI and then goes back in
	/// the menu.
	/// </summary>
	public void Applay()
	{
		IBuilding building = SectorUiManager.GetBuilding();
		building.SetChestIdForEditMode(ChestId);
		building.SetLevelForEditMode(BuildingLevel);
		mmController.Back();
		// The resource view is cleared and the profile resources are reset so that totals are
		// rebuilt after the level change; the production storage is set after this reset.
		this.GetRootContext().Player.viewModel.ClearResource();
		Profiles.UserProfile.GetProfileManager().ResetResourcs();
		if (IsProductionBuilding)
		{
			(building as ProductionBuilding).SetResourceStorage(CollectValue);
		}
		if (building is ClanCastleBuillding)
		{
			// When the planet has no clan castle registered yet, the edited building is added
			// under the type looked up by its id, so the planet can find it later.
			ClanCastleBuillding clanCastleBuillding = (ClanCastleBuillding)Profiles.CurrentPlanet.GetBuilding(BuildingType.ClanCastle);
			if (clanCastleBuillding == null)
			{
				Profiles.CurrentPlanet.AddBuilding(BuildingType.buildings[building.GetId()], building);
			}
		}
	}

	/// <summary>
	/// Does nothing for a null building, a clan castle or a townhall; in all other cases it removes
	/// the building from the selected sector and refreshes resources.
	/// </summary>
	public void RemoveBuilding()
	{
		IBuilding building = SectorUiManager.GetBuilding();
		if (building != null && !(building is ClanCastleBuillding) && !(building is TownhallBuilding))
		{
			SectorUiManager.GetSelectedSector().RemoveBuildingForEditMode();
			this.GetRootContext().Player.viewModel.ClearResource();
			Profiles.UserProfile.GetProfileManager().ResetResourcs();
			mmController.Back();
		}
	}

	/// <summary>
	/// Sets the obstacle of every sector to 0, from index 0 up to GetSectorsCount() - 1.
	/// </summary>
	public void RemoveAllObstecals()
	{
		IUserPlanet currentPlanet = Profiles.CurrentPlanet;
		for (int i = 0; i < currentPlanet.GetSectorsCount(); i++)
		{
			currentPlanet.GetSector(i).ChangeObstacle(0);
		}
	}

	/// <summary>
	/// Like RemoveAllObstecals, but sets each sector's form to 0.
	/// </summary>
	public void RemoveAllForm()
	{
		IUserPlanet currentPlanet = Profiles.CurrentPlanet;
		for (int i = 0; i < currentPlanet.GetSectorsCount(); i++)
		{
			currentPlanet.GetSector(i).ChangeForm(0);
		}
	}

	/// <summary>
	/// For example, CurrentLevel 7 gives Application.dataPath + "/resources/levels/level7.json".
	/// </summary>
	public string GetLevelPath()
	{
		return Application.dataPath + $"/resources/levels/level{CurrentLevel}.json";
	}

	/// <summary>
	/// Wraps around: going back from level 1 gives maxLevel (20).
	/// </summary>
	public void BackLevel()
	{
		CurrentLevel--;
		if (CurrentLevel < minLevel)
		{
			CurrentLevel = maxLevel;
		}
	}

	/// <summary>
	/// Wraps around: going forward from level 20 gives minLevel (1).
	/// </summary>
	public void NextLevel()
	{
		CurrentLevel++;
		if (CurrentLevel > maxLevel)
		{
			CurrentLevel = minLevel;
		}
	}

	public void LoadEnterAccount()
	{
		// The file is read synchronously, and a missing file or a read error raises an exception
		// out of this method.
		string json = System.IO.File.ReadAllText(GetLevelPath());
		ReadPlanet(json);
	}

	/// <summary>
	/// Rebuilds the current planet from mission JSON. Cooldowns are cleared first, then the JSON is
	/// converted to a user profile structure and passed to PlanetManager as an EditModUserPlanet
	/// under the current planet's parent. After that, resources are reset, the after-load event
	/// fires, and the boss selection is restored.
	/// </summary>
	private void ReadPlanet(string json)
	{
		CooldownManager.Clear();
		string planetJson = json;
		generated.com.albevex.orbix.messages.structures.MissionPlanetStructure missionPlanetStructure = JsonMapper.ToObject<generated.com.albevex.orbix.messages.structures.MissionPlanetStructure>(planetJson);
		generated.com.albevex.orbix.model.UserProfileStructure userProfileStructure = ConvertServerType.ConvertMissionStructure(missionPlanetStructure);
		this.GetRootContext().Player.viewModel.ClearResource();
		PlanetManager.Initialize<EditModUserPlanet>(userProfileStructure, Profiles.CurrentPlanet.transform.parent);
		this.GetRootContext().Player.viewModel.ClearResource();
		Profiles.UserProfile.GetProfileManager().ResetResourcs();
		GameManager.OnAfterPlanetLoaded.TryCall();
		SelectBossId(missionPlanetStructure.bossId);
	}

	/// <summary>
	/// Selects the first entry whose Id matches; when no entry matches, the previous selection
	/// stays as it was.
	/// </summary>
	private void SelectBossId(int id)
	{
		for (int i = 0; i < BossIds.Count; i++)
		{
			if (BossIds.GetItem(i).Id == id)
			{
				BossIds.SelectItem(i);
				break;
			}
		}
	}

	/// <summary>
	/// Returns -1 when the list is empty, for example when InitWindowConsole has not run.
	/// </summary>
	private int GetSelectedBossId()
	{
		if (BossIds.Count == 0)
		{
			return -1;
		}
		return BossIds.SelectedItem.Id;
	}

	/// <summary>
	/// Writes the current planet, the profile's unit, weapon and spell levels, the deck card
	/// counts, the chests and the selected boss to the file for CurrentLevel.
	/// </summary>
	public void SaveEnterAccount()
	{
		// The (byte) casts keep only the low 8 bits in an unchecked context, so a level of 300
		// would be stored as 44.
		byte[] unitsLevels = Profiles.CurrentProfile.UnitLevels.Select((int x) => (byte)x).ToArray();
		byte[] weaponsLevels = Profiles.CurrentProfile.WeaponLevels.Select((int x) => (byte)x).ToArray();
		byte[] spellsLevels = Profiles.CurrentProfile.SpellLevels.Select((int x) => (byte)x).ToArray();
		int[] spellCardCounts = BattleDeckManager.GetSpellCardCounts();
		int[] unitCardCounts = BattleDeckManager.GetUnitCardCounts();
		int[] weaponCardCounts = BattleDeckManager.GetWeaponCardCounts();
		generated.com.albevex.orbix.messages.structures.MissionPlanetStructure missionPlanetStructure = ConvertServerType.ConvertToMissionPlanetStructure(Profiles.CurrentPlanet, CurrentLevel, -1);
		missionPlanetStructure.planet.unitsLevels = unitsLevels;
		missionPlanetStructure.planet.weaponsLevels = weaponsLevels;
		missionPlanetStructure.planet.spellsLevels = spellsLevels;
		missionPlanetStructure.planet.weaponsCardCounts = weaponCardCounts;
		missionPlanetStructure.planet.unitsCardCounts = unitCardCounts;
		missionPlanetStructure.planet.spellsCardCounts = spellCardCounts;
		// Chests are written to level files and to the in-memory cache.
		missionPlanetStructure.planet.setChests(ConvertServerType.GetChests(Profiles.CurrentPlanet));
		missionPlanetStructure.bossId = GetSelectedBossId();
		string contents = JsonMapper.ToJson(missionPlanetStructure);
		System.IO.File.WriteAllText(GetLevelPath(), contents);
	}

	/// <summary>
	/// Builds the same structure as SaveEnterAccount but keeps the JSON in memory; a change to one
	/// format has to be made in both methods so that LoadCachePlanet still matches the files.
	/// </summary>
	public void CacheCurrentPlanet()
	{
		byte[] unitsLevels = Profiles.CurrentProfile.UnitLevels.Select((int x) => (byte)x).ToArray();
		byte[] weaponsLevels = Profiles.CurrentProfile.WeaponLevels.Select((int x) => (byte)x).ToArray();
		byte[] spellsLevels = Profiles.CurrentProfile.SpellLevels.Select((int x) => (byte)x).ToArray();
		int[] spellCardCounts = BattleDeckManager.GetSpellCardCounts();
		int[] unitCardCounts = BattleDeckManager.GetUnitCardCounts();
		int[] weaponCardCounts = BattleDeckManager.GetWeaponCardCounts();
		generated.com.albevex.orbix.messages.structures.MissionPlanetStructure missionPlanetStructure = ConvertServerType.ConvertToMissionPlanetStructure(Profiles.CurrentPlanet, CurrentLevel, -1);
		missionPlanetStructure.planet.unitsLevels = unitsLevels;
		missionPlanetStructure.planet.weaponsLevels = weaponsLevels;
		missionPlanetStructure.planet.spellsLevels = spellsLevels;
		missionPlanetStructure.planet.weaponsCardCounts = weaponCardCounts;
		missionPlanetStructure.planet.unitsCardCounts = unitCardCounts;
		missionPlanetStructure.planet.spellsCardCounts = spellCardCounts;
		missionPlanetStructure.planet.setChests(ConvertServerType.GetChests(Profiles.CurrentPlanet));
		missionPlanetStructure.bossId = GetSelectedBossId();
		cacheCurrentPlanet = JsonMapper.ToJson(missionPlanetStructure);
	}

	public void LoadCachePlanet()
	{
		ReadPlanet(cacheCurrentPlanet);
	}

	/// <summary>
	/// Starts a test battle on the edited planet. The planet is cached first so that
	/// LoadCachePlanet can restore it after the battle. The attack lists are then refilled, and the
	/// game state changes before the battle is initialised.
	/// </summary>
	public void StartTestAttack()
	{
		GameManager.OnBeforePlanetLoaded.TryCall();
		List<IBuilding> buildings = Profiles.CurrentPlanet.GetBuildings<ArmyCampBuilding>();
		// GetBuildings returns IBuilding items; the foreach casts each one to ArmyCampBuilding.
		foreach (ArmyCampBuilding armyCamp in buildings)
		{
			armyCamp.ClearUnitsAndUpdate();
		}
		CacheCurrentPlanet();
		this.GetRootContext().Attack.IsReplay = true;
		mmController.ChangeState(MainMenuState.Attack, true);
		this.GetRootContext().Attack.AttackPhase = 1;
		// The attack lists are cleared, so items from an earlier run do not stay next to the new
		// ones.
		this.GetRootContext().Attack.AvailableUnits.Clear();
		this.GetRootContext().Attack.AvailableSpells.Clear();
		EditModUnitsWindowContext editModeUnitsWindow = this.GetRootContext().EditModeUnitsWindow;
		editModeUnitsWindow.Load();
		editModeUnitsWindow.SetUnitsInClanCastle();
		List<EditModUnitSaveData> units = new List<EditModUnitSaveData>();
		List<SpellData> spells = new List<SpellData>();
		// In these two game modes, units, spells, mana and barracks space come from the townhall
		// level instead of the current profile.
		if (GameManager.CurrentGameMode == GameModeEnum.CalculateMaxUnitsFromTHNormal || GameManager.CurrentGameMode == GameModeEnum.CalculateMaxUnitsFromTHWithoutMana)
		{
			int thlvl = Profiles.CurrentProfile.GetProfileManager().Townhall.Level();
			int alchemistLvl = GameDataManager.CalculateMaxAlchemistFromTHLvl(thlvl);
			units = editModeUnitsWindow.CalculateMaxUnitsFromTHLvl(thlvl);
			spells = GameDataManager.CalculateMaxSpellsFromTHLvl(thlvl);
			// Makes sure there is a spell entry when the townhall level yields none, by looking up
			// the spell with TypeID 1 at Level 1.
			if (spells.Count == 0)
			{
				spells.Add(GameDataManager.GetSpells().Find((SpellData x) => x.TypeID == 1 && x.Level == 1));
			}
			// Mana and maximum mana are both set from the alchemist level derived from the
			// townhall level, so the battle starts full.
			this.GetRootContext().Attack.ManaCount = UserProfileManager.GetManaOfLevel(alchemistLvl);
			this.GetRootContext().Attack.MaxManaCount = UserProfileManager.GetManaOfLevel(alchemistLvl);
			TargetManager.SetMaxBarracksSpace(GameDataManager.GetMaxTroopCapacityFromTHLvl(thlvl));
		}
		else
		{
			this.GetRootContext().Attack.ManaCount = UserProfileManager.GetMana();
			this.GetRootContext().Attack.MaxManaCount = UserProfileManager.GetMana();
			units = editModeUnitsWindow.GetUnitsSaveData().Units;
			spells = AttackManager.GetAvailableSpells();
		}
		foreach (EditModUnitSaveData unitSaveData in units)
		{
			// Each saved unit is looked up by id and level; the item's mana cost is taken for its
			// whole count.
			UnitData unitData = GetUnitData(unitSaveData.Id, unitSaveData.Level);
			this.GetRootContext().Attack.AvailableUnits.Add(new AttackUnitItemContext
			{
				SpriteName = unitData.Icon + "_normal",
				Count = unitSaveData.Count,
				ManaCost = unitData.GetManaCost(unitSaveData.Count),
				data = unitData
			});
		}
		foreach (SpellData spell in spells)
		{
			// Spell items are created through NDataContextFactory, while unit items are
			// constructed directly.
			this.GetRootContext().Attack.AvailableSpells.Add(NDataContextFactory.Build(() => new AttackSpellItemContext
			{
				TypeId = spell.TypeID,
				SpriteName = spell.Icon,
				ManaCost = spell.StartManaCost,
				data = spell
			}));
		}
		// Runs once the unit and spell lists are filled: game state, target types, the after-load
		// event and battle init, in this order.
		GameManager.ChangeState(GameState.Attack);
		Profiles.CurrentPlanet.InitTargetType(true);
		GameManager.OnAfterPlanetLoaded.TryCall();
		AttackManager.InitBattle();
		IdleBuildingAnimationController[] componentsInChildren = Profiles.CurrentPlanet.GetComponentsInChildren<IdleBuildingAnimationController>();
		foreach (IdleBuildingAnimationController animationController in componentsInChildren)
		{
			animationController.Init();
		}
		Profiles.CurrentPlanet.SetSelectedSector(null);
		// Loads the boss chosen in BossIds, or passes -1 when the list is empty.
		Profiles.CurrentPlanet.LoadBoss(GetSelectedBossId());
	}
}

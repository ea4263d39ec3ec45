/*
 * Turns unit, spell, island and defence-building cards from either side into entries that run on a
 * set frame, then spawns the matching objects on the current planet when that frame comes. Each
 * Use* method forwards the player's own card while a battle is being recovered, computes a delay
 * with CreateCooldown and queues an entry stamped with FixedUpdateCount plus that delay. Update
 * advances the counter during an attack and hands due entries to the RealUse* methods, which
 * record replay and battle statistics and then build the objects. Unit spawning attaches an AI
 * component whose type is resolved by name from weapon data, registers weapons and starts the
 * unit. The queues, idle counters, portals, clan list, waiting-effect table and frame counter are
 * shared state, and all except the clan list are reset each time a planet loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IoC;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.effects;
using Assets.Common.Extensions;
using Albevex.Common;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.attack;
using ru.albevex.orbix;
using src.Interfaces;
using ru.albevex.orbix.test;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.network.Soket;


public class SpawnUnitManager : ISpawnUnitManager, IInitialize
{
    [Inject]
    public IGamePrefabManager GamePrefabManager { private get; set; }

	[Inject]
    public IEffectFactory EffectFactory { private get; set; }

	[Inject]
    public IProfiles Profiles { private get; set; }

	[Inject]
    public IGameDataManager GameDataManager { private get; set; }

	[Inject]
	public IGameManager GameManager { protected get; set; }

	[Inject]
	public IAttackManager AttackManager { protected get; set; }

	[Inject]
	public IPvpStreamManager PvpStreamManager { protected get; set; }

    [Inject]
    public IReplayManager ReplayManager { protected get; set; }

    [Inject]
    public IBattleStats BattleStats { protected get; set; }

    [Inject]
    public ITargetManager TargetManager { protected get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { protected get; set; }

    [Inject]
    public ICooldownManager CooldownManager { protected get; set; }

    [Inject]
    public ITestLogger TestLogger { private get; set; }

    [Inject]
    public IAttackTerrainManager AttackTerrainManager { private get; set; }

    [Inject]
    public IManaGeneratorManager ManaGeneratorManager { private get; set; }

    [Inject]
    public IPvpConnectionController PvpConnectionController { private get; set; }

    [Inject]
    public ISectorUIManager SectorUIManager { private get; set; }


    /// <summary>
    /// Invoked with the unit type id after a non-enemy unit is dropped in RealUseUnit.
    /// </summary>
    public Action<int> OnUnitUse { get; set; }

    /// <summary>
    /// Raised only for enemy uses in UseUnit, carrying the frame on which the unit will be spawned.
    /// </summary>
    public Action<UnitData, Vector2, int> OnSpawnUnit { get; set; }

    public Action<SpellData, Vector2, int> OnSpawnSpell { get; set; }

    /// <summary>
    /// Time base for every queued use and for replay and statistics records; advanced in Update
    /// only while an attack runs and reset to 0 on planet load.
    /// </summary>
    public int FixedUpdateCount { get; set; }

    private SmilesController sController
    {
        get
        {
            return SmilesController.Instance;
        }
    }

    /// <summary>
    /// Pending uses per card kind; each entry carries the frame it must run on, and Update removes
    /// it once run.
    /// </summary>
    private readonly List<UnitUseQueueStructure> unitQueue = new List<UnitUseQueueStructure>();
    private readonly List<SpellUseQueueStructure> spellQueue = new List<SpellUseQueueStructure>();
    private readonly List<DefenceBuildingUseQueueStructure> defenceBuildingQueue = new List<DefenceBuildingUseQueueStructure>();
    private readonly List<IslandUseQueueStructure> islandQueue = new List<IslandUseQueueStructure>();

    /// <summary>
    /// Filled by RegisterPortal; GetPortal only ever reads the first entry of each side's list.
    /// </summary>
    private readonly List<Transform> playerPartals = new List<Transform>();
    private readonly List<Transform> enemyPartals = new List<Transform>();


    /// <summary>
    /// Kept so DropClanUnits, which calls itself again through a cooldown callback, drops every
    /// clan unit at the same point.
    /// </summary>
    private  Vector2 clanCastleDropPosition;
    /// <summary>
    /// Filled by IsClanCastleUnitsExist and drained from the front by DropClanUnits.
    /// </summary>
    private readonly List<int> unitsInPlayerClanCastle = new List<int>();

    /// <summary>
    /// Each counter rises when an entry is queued and falls when RealUse* runs it, so a positive
    /// value means a card is still waiting; UseUnit with count n adds n.
    /// </summary>
    private int countIdleUseUnits;
    private int countIdleUseBuildings;
    private int countIdleUseIslands;
    private int countIdleUseSpells;

	/// <summary>
	/// Planet loading triggers the reset of all per-battle state.
	/// </summary>
	public void OnInject()
	{
		GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
	}

    /// <summary>
    /// Resets to frame 0 with empty queues so entries and effects from a previous planet can't run
    /// on the new one.
    /// </summary>
    private void OnAfterPlanetLoaded()
    {
        countIdleUseUnits = 0;
        countIdleUseBuildings = 0;
        countIdleUseIslands = 0;
        countIdleUseSpells = 0;
        playerPartals.Clear();
        enemyPartals.Clear();

        unitQueue.Clear();
        spellQueue.Clear();
        defenceBuildingQueue.Clear();
        islandQueue.Clear();

        effects.Clear();

        FixedUpdateCount = 0;
    }

    /// <summary>
    /// Defender levels come from the profile being shown (CurrentProfile), attacker levels from the
    /// player's own profile.
    /// </summary>
    public int GetUnitLevel(bool IsDefender, int id)
    {
        if (IsDefender)
            return Profiles.CurrentProfile.GetProfileManager().GetUnitLevel(id);
        else
            return Profiles.UserProfile.GetProfileManager().GetUnitLevel(id);
    }

    private IUserPlanet CurrentPlanet
    {
        get { return Profiles.CurrentPlanet; }
    }

    private IUserPlanet MyPlanet
    {
        get { return Profiles.UserPlanet; }
    }

    /// <summary>
    /// Projects pos onto a circle of radius UNIT_SPAWN_HEIGHT around the planet centre: with the
    /// centre at (0,0) and pos (3,4) the direction is (0.6,0.8), so the unit appears at (0.6·H,
    /// 0.8·H). The unit isn't registered with TargetManager here; callers do that.
    /// </summary>
    public IUnitController DropUnit(int id, Vector2 pos, int level = -1, bool isEnemy = false)
    {
        Vector3 spawnPosition = (Vector3)((Vector2)CurrentPlanet.transform.position + (pos - (Vector2)CurrentPlanet.transform.position).normalized * Settings.UNIT_SPAWN_HEIGHT);

        // The spawn effect plays at the same projected point as the unit.
        UnitSpawner s = EffectFactory.CreateEffect<UnitSpawner>(CurrentPlanet.GetGameObject());
        s.transform.position = spawnPosition;
        s.Play();

        GameObject go = (GameObject)GameObject.Instantiate(GamePrefabManager.GetUnit(id));
        go.transform.position = spawnPosition;
        go.transform.parent = CurrentPlanet.transform;

        // -1 means take the attacker's level from the player's profile.
        if (level == -1)
            level = GetUnitLevel(false, id);

		// The AI component type comes from the MainMachine name in the weapon data, resolved
		// inside ru.albevex.orbix.world.units.
		IUnitController unitAI = (IUnitController)go.AddComponent(GetBrainClassByUnitId(id, level));

		// Every weapon is loaded at level 1 whatever the unit level, and i becomes its slot; the
		// AI component must also implement IBattleController or the cast throws.
		int[] weaponIds = GameDataManager.GetUnit(id, level).GetWeapons();
		for (int i = 0; i < weaponIds.Length; i++) {
				var weaponData = GameDataManager.GetWeapon(weaponIds[i], 1);
				TestLogger.AddLog("DropUnit", "RegisterWeapon = " + weaponData.TypeID);
				((IBattleController)unitAI).RegisterWeapon(weaponData, i);
		}

		unitAI.IsEnemy = isEnemy;
        unitAI.SetUnitData(GameDataManager.GetUnit(id, level));

		var weaponData2 = GameDataManager.GetUnit(id, level).WeaponData;
		TestLogger.AddLog("DropUnit", " id = " + id + " level = " + level + " weapon = " + weaponData2.TypeID); 

		// Setup runs in a fixed order: weapons, unit data, weapon config, Initialize, drop sound,
		// InitializeStates, then Act.
		unitAI.SetWeaponConfig(weaponData2);

        unitAI.Initialize();
        unitAI.PlayDropSound();
        unitAI.InitializeStates();
        unitAI.Act(false, false);
        return unitAI;
    }

    /// <summary>
    /// Takes the angle of pos on the player's planet and places the unit at the same angle on the
    /// current planet, on the island layer when isOnIsland. Always enemy-side, levelled from
    /// CurrentProfile and registered with TargetManager before returning.
    /// </summary>
    public IUnitController SpawnDefenderUnit(int id, Vector2 pos, bool isOnIsland, int level = -1)
    {
        GameObject go = (GameObject)GameObject.Instantiate(GamePrefabManager.GetUnit(id));
        Vector3 spawnPosition = CurrentPlanet.GetPointByAngle(MyPlanet.GetAngleByCoords(pos), isOnIsland);
        go.transform.position = spawnPosition;
        go.transform.parent = CurrentPlanet.transform;

        if (level == -1)
            level = GetUnitLevel(true, id);
        IUnitController unitAI = (IUnitController)go.AddComponent(GetBrainClassByUnitId(id, level));
        unitAI.IsEnemy = true;

		int[] weaponIds = GameDataManager.GetUnit(id, level).GetWeapons();
		for (int i = 0; i < weaponIds.Length; i++) {
				((IBattleController)unitAI).RegisterWeapon(GameDataManager.GetWeapon(weaponIds[i], 1), i);
		}
		unitAI.SetUnitData(GameDataManager.GetUnit(id, level));
		unitAI.SetWeaponConfig(GameDataManager.GetUnit(id, level).WeaponData); 
        unitAI.Initialize();
        unitAI.InitializeStates();
        unitAI.Act(true, !isOnIsland);
        TargetManager.AddUnit(unitAI);
        return unitAI;
    }

    /// <summary>
    /// Places the unit exactly at pos with no projection and no spawn effect, and leaves
    /// TargetManager registration to the caller; the second Act argument is true when pos is not on
    /// an island.
    /// </summary>
    public IUnitController SpawnUnitOnGround(int id, Vector2 pos, bool isDefender = false, int level = -1, bool forseSpawn = true)
    {
		TestLogger.AddLog("->>>>>> SPAWN UNIT SpawnUnitOnGround " , pos.ToString());
         GameObject go = (GameObject)GameObject.Instantiate(GamePrefabManager.GetUnit(id));
        go.transform.position = pos;
        go.transform.parent = CurrentPlanet.transform;

        if (level == -1)
            level = GetUnitLevel(isDefender, id);
        IUnitController unitAI = (IUnitController)go.AddComponent(GetBrainClassByUnitId(id, level));
        unitAI.IsEnemy = isDefender;

		int[] weaponIds = GameDataManager.GetUnit(id, level).GetWeapons();
		for (int i = 0; i < weaponIds.Length; i++) {
				((IBattleController)unitAI).RegisterWeapon(GameDataManager.GetWeapon(weaponIds[i], 1), i);
		}
		unitAI.SetUnitData(GameDataManager.GetUnit(id, level));
		unitAI.SetWeaponConfig(GameDataManager.GetUnit(id, level).WeaponData); 
		

        unitAI.Initialize();
        unitAI.InitializeStates();
        unitAI.Act(forseSpawn, !CurrentPlanet.IsPositionOnIsland(pos));
        return unitAI;
    }

    /// <summary>
    /// The name isn't assembly-qualified, so Type.GetType only searches the calling assembly and
    /// mscorlib and returns null when MainMachine names no type there.
    /// </summary>
    public System.Type GetBrainClassByWeaponData(WeaponData weapon)
    {			   
        return System.Type.GetType("ru.albevex.orbix.world.units." + weapon.MainMachine);
    }

    /// <summary>
    /// The AI type follows the main WeaponData of the unit at the given level.
    /// </summary>
    public System.Type GetBrainClassByUnitId(int unitId, int level)
    {		   
        WeaponData weapon = GameDataManager.GetUnit(unitId, level).WeaponData;
        return GetBrainClassByWeaponData(weapon);
    }

    /// <summary>
    /// A paused battle freezes both the counter and the queues. Outside an attack the counter stays
    /// put, so entries stamped for a later frame wait, while entries with a negative frame run at
    /// once. Within one call spells run first, then units, buildings and islands.
    /// </summary>
    public void Update()
    {
        if (PvpConnectionController.IsPauseBattle)
        {   
            return;
        }
        if (AttackManager.IsInAttack)
        {
            FixedUpdateCount++;
        }

        // Walking backwards lets RemoveAt drop the current entry without skipping the next one.
        for (int i = spellQueue.Count - 1; i >= 0; i--)
        {
            SpellUseQueueStructure useSpell = spellQueue[i];

            if (useSpell.useFrame < 0 || useSpell.useFrame == FixedUpdateCount)
            {
                RealUseSpell(useSpell);
                spellQueue.RemoveAt(i);

            }
        }

        for (int i = unitQueue.Count - 1; i >= 0; i--)
        {
            UnitUseQueueStructure useUnit = unitQueue[i];

            if (useUnit.useFrame < 0 || useUnit.useFrame == FixedUpdateCount)
            {
                RealUseUnit(useUnit);
                unitQueue.RemoveAt(i);

            }
        }

        for (int i = defenceBuildingQueue.Count - 1; i >= 0; i--)
        {
            DefenceBuildingUseQueueStructure defenceBuilding = defenceBuildingQueue[i];

            if (defenceBuilding.useFrame < 0 || defenceBuilding.useFrame == FixedUpdateCount)
            {
                RealUseDefenceBuilding(defenceBuilding);
                defenceBuildingQueue.RemoveAt(i);
            }
        }

        for (int i = islandQueue.Count - 1; i >= 0; i--)
        {
            IslandUseQueueStructure island = islandQueue[i];

            if (island.useFrame < 0 || island.useFrame == FixedUpdateCount)
            {
                RealUseIsland(island);
                islandQueue.RemoveAt(i);

            }
        }
    }

    public void RegisterPortal(Transform tr, bool isEnemy)
    {
        if (isEnemy)
            enemyPartals.Add(tr);
        else
            playerPartals.Add(tr);
    }

    public void UnRegisterPortal(Transform tr, bool isEnemy)
    {
        if (isEnemy)
            enemyPartals.Remove(tr);
        else
            playerPartals.Remove(tr);
    }

    /// <summary>
    /// Returns the earliest registered portal of that side, or null when the side has none.
    /// </summary>
    private Transform GetPortal(bool isEnemy)
    {
        var list = isEnemy ? enemyPartals : playerPartals;
        return list.Count > 0 ? list[0] : null;
    }
    
    /// <summary>
    /// Re-reads the clan castle contents on every call; returns false when the player has no clan
    /// castle or it is empty. It must run before UseClanUnits, whose drops consume the list filled
    /// here.
    /// </summary>
    public bool IsClanCastleUnitsExist()
    {
        var clan = Profiles.UserPlanet.GetBuilding(BuildingType.ClanCastle) as IClanCastleBuillding;
        unitsInPlayerClanCastle.Clear();
        if (clan != null)
        {
            unitsInPlayerClanCastle.AddRange(clan.Units);
        }
        else
        {
            return false;
        }
        if (unitsInPlayerClanCastle.Count == 0)
            return false;
        return true;
    }

    /// <summary>
    /// Flags clan castle use in the battle stats and stores the point that every later clan drop
    /// reuses.
    /// </summary>
    public void UseClanUnits(Vector2 pos)
    {
        BattleStats.DidAttackerUseClanBuilding = true;
        clanCastleDropPosition = pos;
        DropClanUnits();
    }

    /// <summary>
    /// Queues one clan unit and, if any remain, schedules itself again after the clan-castle
    /// cooldown; with three units one goes now and one after each of the next two cooldowns.
    /// </summary>
    private void DropClanUnits()
    {
        if (unitsInPlayerClanCastle.Count == 0)
            return;

        int unitId = unitsInPlayerClanCastle.First();
        int level = UserProfileManager.GetUnitLevel(unitId);
        unitsInPlayerClanCastle.RemoveAt(0);

        // Queued as a clan, non-enemy unit, so RealUseUnit skips the dropped-unit statistics for
        // it.
        UseUnit(GameDataManager.GetUnit(unitId, level), clanCastleDropPosition, true, false);
        if (unitsInPlayerClanCastle.Count > 0)
            CooldownManager.AddCooldown(GameDataManager.GetAttackData("CooldownSpawnUnitsClanCastle"), null, DropClanUnits);
    }

    /// <summary>
    /// A null unitData marks the clan castle card: instead of spawning a unit, the branch at the
    /// end starts the clan drop at this position.
    /// </summary>
    public void RealUseUnit(UnitUseQueueStructure unitUseStructure)
    {
        countIdleUseUnits--;

        UnitData unitData = unitUseStructure.newUnitData;
        int level = unitData != null ? unitData.Level : 0;
        Vector3 newUnitPos = unitUseStructure.newUnitPos;
        bool isClan = unitUseStructure.newUnitIsClan;
        bool isEnemy = unitUseStructure.isEnemy;


        if (unitData != null)
        {
			TestLogger.AddLog("->>>>>> SPAWN UNIT RealUseUnit  id =", unitData.TypeID + " lvl = " + level + " pos = " + newUnitPos);
            ReplayManager.OnDropUnit(unitData, newUnitPos, 0, FixedUpdateCount, isEnemy);

            // Statistics are recorded only while a game state is active, outside InfiniteUnits
            // mode and for non-clan units; the recorded level comes from the player's profile, not
            // from unitData.
            if (GameManager.GetCurrentState() != GameState.None &&
                GameManager.CurrentGameMode != GameModeEnum.InfiniteUnits &&
                !isClan)
            {
                BattleStats.DroppedUnits.Add(new UnitDrop()
                {
                    level = Profiles.UserProfile.GetProfileManager().GetUnitLevel(unitData.TypeID),
                    frame = FixedUpdateCount,
                    x = newUnitPos.x,
                    y = newUnitPos.y
                });

                // ExpendedUnits counts drops per unit type, starting a type at 1 on its first
                // drop.
                if (BattleStats.ExpendedUnits.ContainsKey(unitData.TypeID))
                    BattleStats.ExpendedUnits[unitData.TypeID]++;
                else
                    BattleStats.ExpendedUnits.Add(unitData.TypeID, 1);
            }

            IUnitController newUnit = null;

            // When the side owns a portal, a second copy of the unit also appears at the portal's
            // SpawnPos, so one card then yields two units; this copy is spawned with forseSpawn
            // false.
            Transform senderPortal = GetPortal(isEnemy);
            if(senderPortal != null)
            {
                IUnitController newUnit1 = null;
                newUnit1 = SpawnUnitOnGround(unitData.TypeID, senderPortal.gameObject.GetComponent<PortalSpell>().SpawnPos, isEnemy, level, false);
                newUnit1.IsEnemy = isEnemy;
                TargetManager.AddUnit(newUnit1);
            }

            // DropUnit doesn't register targets, so the unit is added to TargetManager here.
            newUnit = DropUnit(unitData.TypeID, newUnitPos, level, isEnemy);
            newUnit.IsEnemy = isEnemy;
            TargetManager.AddUnit(newUnit);

            if (!isEnemy)
            {
                OnUnitUse.TryCall(unitData.TypeID);
            }
        }
        else
        {
            UseClanUnits(newUnitPos);
        }
    }

    /// <summary>
    /// Records the replay entry and the stats entry before the spell object exists; the type id is
    /// stored as a byte, so ids above 255 wrap.
    /// </summary>
    public void RealUseSpell(SpellUseQueueStructure spellUse)
    {
        countIdleUseSpells--;
        
        SpellData data = spellUse.data;
        int level = data.Level;
        Vector2 pos = spellUse.position;
        Boolean isEnemy = spellUse.isEnemy;
        TestLogger.AddLog("RealUseSpell  id =", data.TypeID + " lvl = " + level + " pos = " + pos);
        ReplayManager.OnUseSpell(data, pos, 0f, FixedUpdateCount, isEnemy);

        BattleStats.SpellUsed.Add(new generated.com.albevex.orbix.messages.structures.SpellUse()
        {
            typeId = (byte)data.TypeID,
            level = level,
            frame = FixedUpdateCount,
            x = pos.x,
            y = pos.y
        });

        GameObject spellPrefab = GamePrefabManager.GetSpell(data.TypeID);
        // The spell object needs a SpellBase component, which receives the data and the side after
        // being parented to the current planet.
        GameObject createdSpell = (GameObject)GameObject.Instantiate(spellPrefab, pos, new Quaternion());
        if (createdSpell != null)
        {
            createdSpell.transform.parent = Profiles.CurrentPlanet.GetTransform();
            SpellBase a = createdSpell.GetComponent<SpellBase>();
            a.SetSpellData(data, isEnemy);
        }
    }

    /// <summary>
    /// The replay entry is written before the occupancy check, so a use that finds an island
    /// already in place is still recorded.
    /// </summary>
    public void RealUseIsland(IslandUseQueueStructure island)
    {
        countIdleUseIslands--;

        int lvl = island.lvl;
        bool isEnemy = island.isEnemy;
        Vector2 pos = island.pos;

        ReplayManager.OnBuidIsland(lvl,isEnemy,pos,island.useFrame);
		TestLogger.AddLog("RealUseIsland  lvl = ", lvl + " pos = " + pos);
        PlanetSector sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(pos);

        if (Profiles.CurrentPlanet.GetIsland(sector.Index) != null)
        {
            return;
        }

        // Centres the island on its sector: sector 3 of 12 gives 3·2π/12 = π/2.
        float angle = sector.Index * 2 * Mathf.PI / Profiles.CurrentPlanet.GetSectorsCount();
        var island1 = Profiles.CurrentPlanet.CreateEmptyIsland(Profiles.CurrentPlanet.GetGameObject(), angle, GameDataManager.GetIsland(lvl).ViewPrefix);
        island1.IsEnemy = isEnemy;
        island1.Index = sector.Index;
        island1.Init(Profiles.CurrentPlanet, GameDataManager.GetIsland(lvl).MaxHP);
        // Registering, adding as a target and refreshing island views come after Init so the
        // island is fully set up first.
        Profiles.CurrentPlanet.RegisterIsland(island1, sector.Index);
        TargetManager.AddIsland(island1);
        Profiles.CurrentPlanet.CheckViewIslands();
    }

    /// <summary>
    /// The layer picks the surface sector or the island under pos; no sector there means nothing is
    /// built.
    /// </summary>
    public void RealUseDefenceBuilding(DefenceBuildingUseQueueStructure defenceBuilding)
    {
        countIdleUseBuildings--;

        int lvl = defenceBuilding.lvl;
        int id = defenceBuilding.id;
        int weaponId = defenceBuilding.weaponId;
        int weaponLvl = defenceBuilding.weaponLvl;
        bool isEnemy = defenceBuilding.isEnemy;

		SectorLayerType layerType = (SectorLayerType)defenceBuilding.layer;

		IPlanetSector sector = layerType == SectorLayerType.Sector ? Profiles.CurrentPlanet.GetSectorByWorldPosition(defenceBuilding.pos) : Profiles.CurrentPlanet.GetIslandByWorldPosition(defenceBuilding.pos);

        if (sector == null)
        {
            return;
        }

        // Clears the placeholder yard created by UseDefenceBuilding before the real building goes
        // up.
        if (sector.IsConstructionYard)
            sector.DestroyConstructionYard();

        // Buildability is checked again when the entry runs; on failure the player's own mana cost
        // for the weapon is refunded and enemy uses are dropped.
        if (!AttackTerrainManager.CanBuild(sector.Index, defenceBuilding.isEnemy))
        {
            if (!defenceBuilding.isEnemy)
            {
                var weapon = GameDataManager.GetWeapon(weaponId, weaponLvl);
                ManaGeneratorManager.AddMana(weapon.ManaCost);
            }
            return;
        }

        if(sector.GetObstacle() != null)
        {
            sector.DestroyObstacle();
        }

		TestLogger.AddLog("RealUseDefenceBuilding  id =" , id + " lvl = " + lvl +  " weaponId =" + weaponId + " weaponLvl = " + weaponLvl +  " pos = " + defenceBuilding.pos);
        ReplayManager.OnBuildDefenceBuilding(id, lvl, weaponId, weaponLvl, (int)layerType, defenceBuilding.pos[0], defenceBuilding.pos[1], defenceBuilding.useFrame, isEnemy);

        // Surface sectors and island slots get different building radii before the building is
        // forced in.
        var radius = layerType == SectorLayerType.Sector ? Settings.SECTOR_RADIUS : Settings.ISLAND_BUILDING_RADIUS;
        ((PlanetSector)sector).SetRadius(radius);

        Profiles.CurrentPlanet.ForceBuildBuilding(sector, id, (byte)lvl, isEnemy);
        // The built object must be a DefenseBuilding for the cast; its attack uses the queued
        // weapon id and level.
        DefenseBuilding d = (DefenseBuilding)sector.GetBuilding();
        d.InitAttackScript(weaponId, weaponLvl); 

        TargetManager.AddBuilding(d);
        AttackTerrainManager.AddBuilding(sector.Index, defenceBuilding.isEnemy);
    }

    /// <summary>
    /// During battle recovery the player's own card is forwarded first; the spell cooldown starts
    /// at use time, long before the queued entry runs.
    /// </summary>
    public void UseSpell(SpellData data, Vector2 pos, bool isEnemy, int useFrame = -1)
    {
        if ((!isEnemy) && PvpConnectionController.IsRecoveryBattle)
        {
            RootModel.instance.rootContext.AttackPVP.UseCardFromRecoveryBattle(null, data, -1, -1, -1, -1, -1, -1);
        }

        int additionalFrames = CreateCooldown(pos, useFrame);

        if (isEnemy)
            OnSpawnSpell.TryCall(data, pos, FixedUpdateCount + additionalFrames);

        if (!isEnemy){
            AttackManager.ChangeSpellCasted(data.TypeID, data.Cooldown);
		}

        spellQueue.Add(new SpellUseQueueStructure(data, pos, isEnemy, FixedUpdateCount + additionalFrames));
        countIdleUseSpells++;
    }

    /// <summary>
    /// With count 1 the unit runs after the usual delay. Larger counts spread positions with
    /// MakeVectorListForUnits and add 10, 20, 30… frames, so even the first of several lands 10
    /// frames later than a single unit.
    /// </summary>
    public void UseUnit(UnitData data, Vector2 pos, bool isClan, bool isEnemy, int useFrame = -1, int count = 1)
    {
        if ((!isEnemy) && PvpConnectionController.IsRecoveryBattle)
        {
            RootModel.instance.rootContext.AttackPVP.UseCardFromRecoveryBattle(data, null, count, -1, -1, -1, -1, -1);
        }

        int additionalFrames = CreateCooldown(pos, useFrame);

        if (isEnemy)
            OnSpawnUnit.TryCall(data, pos, FixedUpdateCount + additionalFrames);

        if (count == 1)
        {
            countIdleUseUnits++;
            unitQueue.Add(new UnitUseQueueStructure(data, pos, isClan, isEnemy, FixedUpdateCount + additionalFrames));
        }
        else {
            List<Vector2> vectors = MakeVectorListForUnits(pos, count);
            int soFrame = 10;
            foreach (Vector2 vector in vectors) {
                countIdleUseUnits++;
                unitQueue.Add(new UnitUseQueueStructure(data, vector, isClan, isEnemy, FixedUpdateCount + additionalFrames + soFrame));
                soFrame += 10;
            }
            
        }

    }
   
    /// <summary>
    /// Islands are queued without a buildability check or a construction yard.
    /// </summary>
    public void UseIsland(Vector2 pos, int lvl, bool isEnemy, int useFrame = -1)
    {
        if ((!isEnemy) && PvpConnectionController.IsRecoveryBattle)
        {
            RootModel.instance.rootContext.AttackPVP.UseCardFromRecoveryBattle(null, null, -1, lvl, -1, -1, -1, -1);
        }

        int additionalFrames = CreateCooldown(pos, useFrame);
        islandQueue.Add(new IslandUseQueueStructure(pos, lvl, isEnemy, FixedUpdateCount + additionalFrames));

        PlanetSector sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(pos);

        countIdleUseIslands++;
    }

    /// <summary>
    /// Layer 0 selects the surface sector and any other value an island. A failed check refunds the
    /// player's mana and queues nothing; otherwise terrain is grown at once and a construction yard
    /// marks the spot until the queued entry runs.
    /// </summary>
    public void UseDefenceBuilding(Vector2 pos, int layer, int uniqueId, int lvl, int weaponId, int weaponLvl, bool isEnemy, int useFrame = -1)
    {
        if ((!isEnemy) && PvpConnectionController.IsRecoveryBattle)
        {
            RootModel.instance.rootContext.AttackPVP.UseCardFromRecoveryBattle(null, null, -1, -1, uniqueId, lvl, weaponId, weaponLvl);
        }

        IPlanetSector sector = layer == 0 ? Profiles.CurrentPlanet.GetSectorByWorldPosition(pos) : Profiles.CurrentPlanet.GetIslandByWorldPosition(pos);

        if (!AttackTerrainManager.CanBuild(sector.Index, isEnemy))
        {
            if (!isEnemy)
            {
                var weapon = GameDataManager.GetWeapon(weaponId, weaponLvl);
                ManaGeneratorManager.AddMana(weapon.ManaCost);
            }
            return;
        }

        AttackTerrainManager.GrowthImidiatly(sector.Index, isEnemy);

        int additionalFrames = CreateCooldown(pos, useFrame);

		sector.CreateConstructionYard();

        defenceBuildingQueue.Add(new DefenceBuildingUseQueueStructure(pos, layer, uniqueId, lvl, weaponId, weaponLvl, isEnemy, FixedUpdateCount + additionalFrames));
        countIdleUseBuildings++;
    }

    /// <summary>
    /// Smiles are shown at once and never pass through a queue.
    /// </summary>
    public void UseSmile(SmileType smileType, bool isEnemy, int useFrame = -1)
    {
        sController.ShowSmile(smileType, isEnemy);
    }

    /// <summary>
    /// Offsets along x only by (i % 3 − 1)·100, giving −100, 0, +100; with count 4 the fourth unit
    /// lands on the same point as the first, because there is no row step.
    /// </summary>
    protected List<Vector2> MakeVectorListForUnits(Vector2 pos, int unitCount)
    {
        List<Vector2> vectorList = new List<Vector2>();

        int unitsPerRow = 3;
        Vector2 indentVector = new Vector2(100, 0);

        for (int i = 0; i < unitCount; i++)
        {
            Vector2 posUnit = new Vector2(pos[0], pos[1]);
            posUnit += indentVector * (i % unitsPerRow - (int)System.Math.Floor(unitsPerRow / 2.0f));
            vectorList.Add(posUnit);
        }

        return vectorList;
    }

    /// <summary>
    /// Converts a requested frame into a delay from now: -1 gives 1, a frame that is current or
    /// already past is logged and also gives 1, and otherwise it is the difference. Frame 130 at
    /// counter 100 gives 30.
    /// </summary>
    private int CreateCooldown(Vector2 pos, int useFrame)
    {
        HideWaitingServerEffect(pos);

        int additionalFrames = useFrame - FixedUpdateCount;
        if (useFrame == -1)
        {
            additionalFrames = 1;
        }
        else if (useFrame <= FixedUpdateCount)
        {
            Debug.LogError("out of sync useFrame " + useFrame + " currentFrame = " + FixedUpdateCount);
            additionalFrames = 1;
        }

        // Any delay other than one frame shows a timer lasting delay × fixedDeltaTime, e.g. 30 ×
        // 0.02 s = 0.6 s.
        if (additionalFrames != 1)
        {
            var effect = EffectFactory.CreateEffectFromPool<TimerEffect>(Profiles.CurrentPlanet.GetGameObject());
            effect.Init(Time.fixedDeltaTime * additionalFrames);
            effect.transform.position = new UnityEngine.Vector3(pos.x, pos.y, 0);
            effect.Play();
        }

        return additionalFrames;
    }

    /// <summary>
    /// The key x·10000 + y must be computed the same way in HideWaitingServerEffect, so the effect
    /// for an exact point is stopped when that point's use arrives; one effect per key.
    /// </summary>
    public void ShowWaitingServerEffect(Vector2 pos)
    {
        float id = pos.x * 10000 + pos.y;

        if (!effects.ContainsKey(id))
        {
            var effect = EffectFactory.CreateEffectFromPool<WaitingServerEffect>(Profiles.CurrentPlanet.GetGameObject());
            effect.Init(1000f);
            effect.transform.position = new UnityEngine.Vector3(pos.x, pos.y, 0);
            effect.Play();
            effects.Add(id, effect);
        }
    }

    private void HideWaitingServerEffect(Vector2 pos)
    {
        float id = pos.x * 10000 + pos.y;

        if (effects.ContainsKey(id))
        {
            effects[id].Stop();
            effects.Remove(id);
        }
    }

    /// <summary>
    /// True while any queued card use has not yet been executed.
    /// </summary>
    public bool ThereIsWaitingUseCarts()
    {
        bool result = countIdleUseUnits > 0 || 
                        countIdleUseBuildings > 0 || 
                        countIdleUseIslands > 0 || 
                        countIdleUseSpells > 0;
        return result;
    }

    /// <summary>
    /// Waiting effects keyed by the float derived from their position; cleared on planet load.
    /// </summary>
    private Dictionary<float, WaitingServerEffect> effects = new Dictionary<float, WaitingServerEffect>();
}

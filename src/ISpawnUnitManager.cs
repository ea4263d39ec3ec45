/*
 * Places units, spells, islands, defence buildings and smiles into a battle. Each Use method takes
 * an optional useFrame that defaults to -1, and each RealUse method takes the matching queue
 * structure. OnUnitUse, OnSpawnUnit and OnSpawnSpell report uses and spawns to whoever assigns
 * them.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.units;
using System;
using UnityEngine;

public interface ISpawnUnitManager
{
	Action<int> OnUnitUse { get; set; }

	Action<UnitData, Vector2, int> OnSpawnUnit { get; set; }

	Action<SpellData, Vector2, int> OnSpawnSpell { get; set; }

    int FixedUpdateCount { get; set; }

    void Update();

    /// <summary>
    /// A level of -1 is what callers get when they pass no level. SpawnUnitOnGround also defaults
    /// forseSpawn to true.
    /// </summary>
    IUnitController SpawnDefenderUnit(int id, Vector2 pos, bool isOnIsland, int level = -1);

    IUnitController SpawnUnitOnGround(int id, Vector2 pos, bool isDefender = false, int level = -1, bool forseSpawn = true);

    IUnitController DropUnit(int id, Vector2 pos, int level = -1, bool isEnemy = false);

    Type GetBrainClassByUnitId(int unitId, int level);

	void RegisterPortal(Transform tr, bool isEnemy);

	void UnRegisterPortal(Transform tr, bool isEnemy);
	
    bool IsClanCastleUnitsExist();

    void RealUseIsland(IslandUseQueueStructure island);

    void RealUseDefenceBuilding(DefenceBuildingUseQueueStructure defenceBuilding);

    void RealUseUnit(UnitUseQueueStructure unitUseStructure);

    void RealUseSpell(SpellUseQueueStructure spellUse);

    void UseSpell(SpellData data, Vector2 pos, bool isEnemy, int useFrame = -1);

    /// <summary>
    /// count defaults to 1, so one call uses a single unit unless the caller asks for more.
    /// </summary>
    void UseUnit(UnitData data, Vector2 pos, bool isClan, bool isEnemy, int useFrame = -1, int count = 1);

	void UseIsland(Vector2 pos, int lvl, bool isEnemy, int useFrame = -1);	

	void UseDefenceBuilding(Vector2 pos, int layer, int uniqueId, int lvl, int weaponId, int weaponLvl, bool isEnemy, int useFrame = -1);

	void UseSmile(SmileType smileType, bool isEnemy, int useFrame = -1);

    void ShowWaitingServerEffect(Vector2 pos);

	bool ThereIsWaitingUseCarts();
}

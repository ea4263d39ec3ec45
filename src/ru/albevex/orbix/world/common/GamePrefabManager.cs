/*
 * Stores the game's prefab GameObjects in lookup tables and returns them on request. Each Init
 * method builds one table from an array, keyed by uniqueId, by component type, by array position
 * or by object name. Each Get method reads from the table that its Init filled. The tables start
 * out null, so each Init must run before its matching Get. The chest, construction yard and
 * mission planet prefabs are held in plain fields instead.
 */
#region

using System;
using System.Collections.Generic;
using ru.albevex.orbix.world.data;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.units;
using UnityEngine;

#endregion

namespace ru.albevex.orbix.world.common
{
public class GamePrefabManager : IGamePrefabManager
{
	/// <summary>
	/// Maps each building uniqueId to its prefabs by level. Element 0 serves levels 0 and 1, and
	/// element n-1 serves level n.
	/// </summary>
	private Dictionary<int, GameObject[]> buildings;
	private GameObject buildingsChest;

	private Dictionary<int, GameObject> sectors;
	private Dictionary<int, GameObject> sectorsShifts;

	private Dictionary<int, GameObject> undergroundSectors;
	private Dictionary<int, GameObject> islands;
	private Dictionary<int, GameObject> plates;
	private Dictionary<int, GameObject> covers;

	private Dictionary<int, GameObject> obstacles;

	private Dictionary<int, GameObject> frontDecors;

	private Dictionary<int, GameObject> backDecors;

	private Dictionary<int, GameObject> shapes; 

	private Dictionary<int, GameObject> units;

	private Dictionary<int, GameObject> otherDecor;

	private GameObject constructionYard;

	/// <summary>
	/// Keyed by the runtime type of each prefab's BaseVFX component, so a lookup must use that
	/// exact class.
	/// </summary>
	private Dictionary<Type, GameObject> effects;

	private Dictionary<int, GameObject> spells;

	private Dictionary<int, GameObject> buildingHints;

	private Dictionary<Type, GameObject> buffs;

	private Dictionary<int, GameObject> bulletsForUnits;
	private Dictionary<int, GameObject> bulletsForBuildings;
	private Dictionary<string, GameObject> bulletsAll;

	private GameObject missionPlanet;

	public GamePrefabManager()
	{
	}

	/// <summary>
	/// Turns a level into an array index. Level 0 and level 1 both give element 0, levels up to
	/// Length give element level-1, and higher levels give the last element. With 3 prefabs, level
	/// 2 gives element 1 and level 5 gives element 2. An unknown uniqueId, a negative level, an
	/// empty array or a table that was never built all throw inside the try, and the catch turns
	/// them into null.
	/// </summary>
	public GameObject GetBuilding(int uniqueId, int level)
	{
		try
		{
			int levels = buildings[uniqueId].Length;
			if (level == 0)
			{
				return buildings[uniqueId][level];	
			}
			if (level <= levels)
			{
				return buildings[uniqueId][level - 1];
			}
			return buildings[uniqueId][levels - 1];
		}
		catch
		{
			return null;
		}
	}
	public GameObject GetBuildingChest()
	{
		return buildingsChest;
	}

	/// <summary>
	/// Shapes, obstacles, front decor and back decor return null for an unregistered id. The other
	/// id getters here throw instead.
	/// </summary>
	public GameObject GetShape(int id)
	{
		if (shapes.ContainsKey(id))
		{
			return shapes[id];
		}
		return null;
	}

	public GameObject GetObstacle(int id)
	{
		if (obstacles.ContainsKey(id))
		{
			return obstacles[id];
		}
		return null;
	}

	public GameObject GetFrontDecor(int id)
	{
		if (frontDecors.ContainsKey(id))
		{
			return frontDecors[id];
		}

		return null;
	}

	public GameObject GetBackDecor(int id)
	{
		if (backDecors.ContainsKey(id))
		{
			return backDecors[id];
		}
		return null;
	}

	/// <summary>
	/// Indexes the table directly, so an id missing from sectors throws KeyNotFoundException. The
	/// other plain-indexer getters below behave the same way.
	/// </summary>
	public GameObject GetSector(int id)
	{
		return sectors[id];
	}

	public GameObject GetSectorShift(int id)
	{
		return sectorsShifts[id];
	}

	public GameObject GetUndergroundSector(int id)
	{
		return undergroundSectors[id];
	}

	public GameObject GetIsland(int id)
	{
		return islands[id];
	}

	public GameObject GetPlate(int id)
	{
		return plates[id];
	}

	public GameObject GetCover(int thLvl)
	{
		return covers[thLvl];
	}

	public GameObject GetUnit(int id)
	{
		return this.units[id];
	}

	public GameObject GetOtherDecor(int id)
	{
		return otherDecor[id];
	}

	public GameObject GetConstructionYard()
	{
		return constructionYard;
	}

	/// <summary>
	/// T must be the exact component class recorded by InitEffectsPrefabs. A base class of that
	/// component does not match and throws.
	/// </summary>
	public GameObject GetEffect<T>()
	{
		return this.effects[typeof(T)];
	}

	public GameObject GetBuildingHint(int id)
	{
		return buildingHints[id];
	}

	public GameObject GetSpell(int id)
	{
		return spells[id];
	}

	public GameObject GetBuff<T>() where T : BuffBase
	{
		return buffs[typeof(T)];
	}
	
	/// <summary>
	/// Looks up the bullet by the GameObject name the prefab had when InitBulletsAllPrefabs ran.
	/// </summary>
	public GameObject GetBullet(string name)
	{
		return bulletsAll[name];
	}

	public void InitMissionPalnet(GameObject missionPlanet)
	{
		this.missionPlanet = missionPlanet;
	}
	
	public GameObject GetMissionPalnet()
	{
		return missionPlanet;
	}

	/// <summary>
	/// Each Init method replaces its table with a new dictionary, so calling it again discards
	/// earlier entries. A repeated uniqueId makes Dictionary.Add throw partway through, and the
	/// table then keeps only the entries added before it.
	/// </summary>
	public void InitShapesPrefabs(UniquePrefab[] shapesPrefabs)
	{
		shapes = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in shapesPrefabs)
		{
			shapes.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitObstaclesPrefabs(UniquePrefab[] obstaclesPrefabs)
	{
		obstacles = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in obstaclesPrefabs)
		{
			obstacles.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void IniFrontDecor(UniquePrefab[] frontDecorPrefub)
	{
		frontDecors = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in frontDecorPrefub)
		{
			frontDecors.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void IniBacktDecor(UniquePrefab[] backDecorPrefub)
	{
		backDecors = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in backDecorPrefub)
		{
			backDecors.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitBuildingsPrefabs(BuldingPrefabs[] buildingsPrefabs)
	{
		buildings = new Dictionary<int, GameObject[]> ();
		// Stores each building's whole level array under its uniqueId. The array reference itself
		// is kept rather than a copy.
		foreach (BuldingPrefabs prefab in buildingsPrefabs) {
			buildings.Add (prefab.uniqueId, prefab.prefabs);

		}
	}

	public void InitBuildingChest(GameObject buildingsPrefabs)
	{
		buildingsChest = buildingsPrefabs;
	}

	public void InitSectorsPrefabs(UniquePrefab[] sectorsPrefabs)
	{
		sectors = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in sectorsPrefabs)
		{
			sectors.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitSectorShiftsPrefabs(UniquePrefab[] sectorsPrefabs)
	{
		sectorsShifts = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in sectorsPrefabs)
		{
			sectorsShifts.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitUndergroundSectorsPrefabs(UniquePrefab[] sectorsPrefabs)
	{
		undergroundSectors = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in sectorsPrefabs)
		{
			undergroundSectors.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitIslandsPrefabs(UniquePrefab[] islandsPrefabs)
	{
		islands = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in islandsPrefabs)
		{
			islands.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitPlatesPrefabs(UniquePrefab[] platesPrefabs)
	{
		plates = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in platesPrefabs)
		{
			plates.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitCoversPrefabs(UniquePrefab[] settsPrefabs)
	{
		covers = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in settsPrefabs)
		{
			covers.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitUnitsPrefabs(UniquePrefab[] unitsPregabs)
	{
		this.units = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in unitsPregabs)
		{
			this.units.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitOtherDecorPrefabs(UniquePrefab[] decorPregabs)
	{
		otherDecor = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in decorPregabs)
		{
			otherDecor.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitConstructionYardPrefab(GameObject prefab)
	{
		constructionYard = prefab;
	}

	public void InitEffectsPrefabs(GameObject[] effectPrefabs)
	{
		this.effects = new Dictionary<Type, GameObject>();
		foreach (GameObject go in effectPrefabs)
		{
			// Uses the runtime type of the GetComponent<BaseVFX> result as the key. Two prefabs
			// carrying the same effect class therefore collide, and Add throws.
			this.effects.Add(go.GetComponent<BaseVFX>().GetType(), go);
		}
	}

	/// <summary>
	/// The hint ids are array positions: the first hint gets 0, the third gets 2, and so on.
	/// </summary>
	public void InitBuildingHints(GameObject[] buildingHints)
	{
		this.buildingHints = new Dictionary<int, GameObject>();
		int id=0;
		foreach (GameObject go in buildingHints)
		{
			this.buildingHints.Add(id++, go);
		}
	}

	public void InitSpells(UniquePrefab[] spellsPrefabs)
	{
		spells = new Dictionary<int, GameObject>();
		foreach (UniquePrefab prefab in spellsPrefabs)
		{
			spells.Add(prefab.uniqueId, prefab.prefab);
		}
	}

	public void InitBuffsPrefabs(GameObject[] buffsPrefabs)
	{
		buffs = new Dictionary<Type, GameObject>();
		foreach (GameObject go in buffsPrefabs)
		{
			// Keyed like effects but by the prefab's BuffBase component type, so GetBuff<T> needs
			// that exact type.
			buffs.Add(go.GetComponent<BuffBase>().GetType(), go);
		}
	}
	
	public void InitBulletsAllPrefabs(GameObject[] bullets)
	{
		bulletsAll = new Dictionary<string, GameObject>();
		for (int i=0; i<bullets.Length; ++i)
		{
			// Prefab names are the keys, so two bullets with the same name make Add throw.
			bulletsAll.Add(bullets[i].name, bullets[i]);
		}
	}

}
}

/*
 * Shows a preview of the selected object inside parent. A selected Core shows the core decor. An
 * empty island sector shows its island background. A sector with a building shows that building's
 * prefab at the level implied by the info window, plus a plate for the sector type. Instances are
 * created once per prefab or sector type, cached in two dictionaries, and after that only shown or
 * hidden. OnDisable hides all of them and the fallback icon, and Start calls OnDisable then
 * OnEnable to begin from that hidden state.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects.NonBaseFX;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;
using Assets.Common.Extensions;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using Object = UnityEngine.Object;

public class WindowInfoSpriteBuilder : MonoBehaviour
{
	public GameObject parent;
	public GameObject icon;
	public bool isAlwaysIcon;

	public float defaultHeight = -115.17f;
	public float basePlateScale = 1.2f;
	public float storageScale = 0.8f;

	/// <summary>
	/// Keyed by source prefab, so each prefab is instantiated at most once and its copy reused.
	/// </summary>
	private readonly Dictionary<GameObject, GameObject> createdIcons = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Plate instances keyed by sector type id.
	/// </summary>
	private readonly Dictionary<byte, GameObject> plates = new Dictionary<byte, GameObject>();

	[IoC.Inject]
	public IGamePrefabManager GamePrefabManager { private get; set; }

	protected MainMenuController mmController { get { return MainMenuController.Instance; } }

	public void Start()
	{
		OnDisable();
		OnEnable();
	}

	public void OnEnable()
	{
		// OnEnable runs before Start, so the prefab manager is injected here if it is still
		// missing.
		if (GamePrefabManager == null)
			MonoInjection.Inject(this);

		// The core check reads SectorUIManager only when that manager already exists.
		if (mmController.SectorUIManager != null && mmController.SectorUIManager.GetSelectedObj() is Core)
		{
			var pref = mmController.GamePrefabManager.GetOtherDecor(7);
			if (!createdIcons.ContainsKey(pref))
			{
				createdIcons[pref] = pref.InstantiateInParent(parent.transform, false);
				createdIcons[pref].transform.localScale = Vector3.one * 2f;
			}
			createdIcons[pref].SetActive(true);
			return;
		}

		if (mmController.SectorUIManager == null)
			return;

		var sector = mmController.SectorUIManager.GetSelectedSector();
		if (sector == null) return;

		var building = sector.GetBuilding();

		GameObject prefabBuild = null;
		if (building == null && sector.GetSectorLayerType() != SectorLayerType.Island)
		{
			// An empty sector that is not an island shows only the generic icon, with every cached
			// preview hidden first.
			OnDisable();
			icon.SetActive(true);
			return;
		}
		if (building == null && sector.GetSectorLayerType() == SectorLayerType.Island)
			prefabBuild = GamePrefabManager.GetIsland((sector as IslandSector).GetSpriteId()).GetComponent<IslandSector>().bg.gameObject;

		if (prefabBuild == null)
			prefabBuild = mmController.GamePrefabManager.GetBuilding(building.GetId(), building.GetLevel() + (building.GetBuildingType().IsClanCastle() ? 1 : 0) + (this.GetRootContext().BuildingInfoWindow.IsUpgrade ? 1 : 0));
		if (prefabBuild == null && building != null)
			prefabBuild = Resources.Load<GameObject>(building.GetViewPath());
		if (!createdIcons.ContainsKey(prefabBuild))
		{
			createdIcons[prefabBuild] = prefabBuild.InstantiateInParent(parent.transform, false);
			if (building != null)
			{
				// Storage buildings are scaled by storageScale, 0.8 by default, relative to the
				// prefab's own scale; other buildings keep it.
				createdIcons[prefabBuild].transform.localScale = prefabBuild.transform.localScale * (building.GetBuildingType().IsStorage() ? storageScale : 1f);
				if (building.GetBuildingType().IsStorage() && createdIcons[prefabBuild].GetComponent<StorageProgessViewInformer>() != null)
				{
					// The storage preview is shown half full.
					createdIcons[prefabBuild].GetComponent<StorageProgessViewInformer>().OnChackStorageProgess(0.5f);
				}

				if (building.GetBuildingType().IsArmyCamp())
				{
					// Army camp counters and unit views are hidden in the preview copy.
					var armyCampCounter = createdIcons[prefabBuild].GetComponentInChildren<ArmyCampCounter>();
					if (armyCampCounter != null)
						armyCampCounter.gameObject.SetActive(false);
					var armyCampUnits = createdIcons[prefabBuild].GetComponentInChildren<ArmyCampUnits>();
					if (armyCampUnits != null)
						armyCampUnits.gameObject.SetActive(false);
				}
			}
			else
				createdIcons[prefabBuild].transform.localScale = prefabBuild.transform.localScale * 2f;
		}
		createdIcons[prefabBuild].SetActive(true);

		// Empty islands and underground sectors get no plate.
		if (building == null || sector.GetSectorLayerType() == SectorLayerType.UndergroundSector)
			return;

		if (!plates.ContainsKey(sector.GetTypeId()))
		{
			var plate = Object.Instantiate(mmController.GamePrefabManager.GetPlate(sector.GetTypeId()));
			plate.transform.parent = parent.transform;
			plate.transform.localPosition = new Vector3(0, -50, 0);
			// Plates sit 50 units below the centre at 3.4 times scale.
			plate.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f) * 2;
			plates.Add(sector.GetTypeId(), plate);
		}
		if (building != null)
			plates[sector.GetTypeId()].SetActive(true);
	}

	public void OnDisable()
	{
		foreach (var createdIcon in createdIcons.Values)
			createdIcon.SetActive(false);

		foreach (var plate in plates.Values)
			plate.SetActive(false);

		icon.SetActive(false);
	}
}

/*
 * Builds a building in the scene. It picks a view prefab for the building id and level,
 * instantiates it under a new empty parent object, and attaches the building component of the type
 * registered for that id. It then sets the component's view and initializes it with the id, level
 * and sector.
 */
using System;
using ru.albevex.orbix.world.common;
using IoC;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.external.models;
using UnityEngine;


namespace ru.albevex.orbix.world.model
{
	public class BuildingFactory : IBuildingFactory, IInitialize {

		public BuildingFactory() {
		}

		[Inject]
		public IGamePrefabManager PrefabManager { private get; set; }

		[Inject]
		public IGameDataManager GameDataManager { private get; set; }

		[Inject]
		public IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

		#region IInitialize implementation

		public void OnInject()
		{
		}

		#endregion

		public IBuilding CreateBuilding(int uniqueId, int level, IPlanetSector sector)
		{
			GameObject origin;


			// Clan castles look up the prefab at level + 1, so level 0 maps to prefab level 1;
			// other types at level 0 use the construction yard prefab.
			if (BuildingType.buildings[uniqueId] != BuildingType.ClanCastle)
			{
				if (level != 0)
					origin = PrefabManager.GetBuilding(uniqueId, level);
				else
					origin = PrefabManager.GetConstructionYard();
			}
			else
			{
				origin = PrefabManager.GetBuilding(uniqueId, level + 1);
			}


			// When no prefab is found, the view is loaded from Resources using the ViewPath in the
			// building's data.
			if (origin == null)
			{
				string path = GameDataManager.GetBuildingData<DecorBuildingData>(uniqueId, level).ViewPath;
				if (path == null) Debug.LogError("viewPath == null");
				origin = Resources.Load<GameObject>(path);
			}

			GameObject view = (GameObject) GameObject.Instantiate(origin);

			GameObject baseObject = new GameObject(origin.name);
			view.transform.parent = baseObject.transform;

			IBuilding building = CreateBuilding(uniqueId, baseObject);

			building.View = view;
			building.InitFromStructure(uniqueId, level, sector);

			return building;
		}


		private IBuilding CreateBuilding(int uniqueId, GameObject baseObject)
		{
			return MonoBehaviourFactory.Build<Building>(() =>
			{
				Type type = BuildingType.buildings[uniqueId].BuildingClass;
				return (Building) baseObject.AddComponent(type);
			});
		}
	}
}

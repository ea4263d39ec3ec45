/*
 * Keeps a hub's units as a flat list of unit ids, converts between that list and per-id counts,
 * and shows a fixed range of 3 through a range effect. StartInit calls Start, which subscribes
 * once to the static planet-loaded event. When that event fires during an attack, the building
 * attaches a battle script. OnDestroy removes the handler and disposes the range effect.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.units;
using System.Collections.Generic;

namespace Assets.src.ru.albevex.orbix.world.model.buildings
{
	public class UnitHubBuilding : ArmyBuilding, IHubBuilding, IBuildingWithRange
	{
		[IoC.Inject]
		public IoC.IContainer Container { private get; set; }

		private RangeEffectManager range;

		/// <summary>
		/// Guards Start so the static event handler is added only once, even though StartInit also
		/// calls Start.
		/// </summary>
		bool isRunStart = false;

		public UnitHubBuilding() : base()
		{
		}

		/// <summary>
		/// Expands counts indexed by unit id into one entry per unit: [2, 0, 1] becomes [0, 0, 2].
		/// </summary>
		public void InitFromStructure(List<int> unitsList)
		{
			Units = new List<int>();
			for (int i = 0; i < unitsList.Count; i++)
			{
				for (int x = 0; x < unitsList[i]; x++)
				{
					Units.Add(i);
				}
			}
		}

		public List<int> GetOrderedUnits()
		{
			// An empty or missing list yields null rather than a list of zeros.
			if (Units == null || Units.Count == 0)
			{
				return null;
			}
			return PackIdLists();
		}

		public float GetAttackRange()
		{
			return 3f;
		}

		public float GetBlindSpot()
		{
			return 0f;
		}

		protected override void StartInit()
		{
			Start();
			// Disposes any earlier range effect so a repeated StartInit leaves only one.
			if (range != null)
			{
				range.Dispose();
			}
			range = new RangeEffectManager();
			range.Initialize(Container, this);
			base.StartInit();
		}

		protected override void Start()
		{
			if (!isRunStart)
			{
				base.Start();
				GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
				isRunStart = true;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (range != null)
			{
				range.Dispose();
			}
			GameManager.OnAfterPlanetLoaded -= OnAfterPlanetLoaded;
		}

		private void OnAfterPlanetLoaded()
		{
			// Only a building above level 0, on the profile's current planet and during an attack,
			// gets a battle script.
			if (ParentSector.Planet == Profiles.CurrentPlanet && GameManager.GetCurrentState() == GameState.Attack && GetLevel() > 0)
			{
				InitAttackScript();
			}
		}

		protected void InitAttackScript()
		{
			var scriptType = BuildingType.GetBattleScript(GetBuildingType())[0];
			// Uses the first battle script type for this building type; the controller gets
			// SetBuilding before Initialize and InitializeStates.
			var controller = gameObject.AddComponent(scriptType) as IDefenseBuildingController;
			controller.SetBuilding(this);
			controller.Initialize();
			controller.InitializeStates();
		}

		/// <summary>
		/// Inverse of InitFromStructure: counts each id into an array sized by the total number of
		/// unit types, so [0, 0, 2] with four types gives [2, 0, 1, 0]; every id must be below that
		/// count.
		/// </summary>
		private List<int> PackIdLists()
		{
			List<int> list = new List<int>();
			int count = GameDataManager.GetAllUnits().Count;

			int[] resultArray = new int[count];

			foreach (int unitId in Units)
			{
				resultArray[unitId]++;
			}

			list = new List<int>(resultArray);

			return list;
		}
	}
}

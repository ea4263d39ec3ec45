/*
 * Army camp that keeps its unit list and three child visuals in step: a fire, a counter and a unit
 * display, each found lazily among child components. Adding or removing units goes through
 * OnUnitsChanged, which notifies an optional listener and refreshes the visuals. AddUnitForInit
 * and ClearUnits change the list without refreshing. Start sets up the counter when the building
 * is Ready.
 */
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.common;
using IoC;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.effects.NonBaseFX;
using src.Interfaces;
using ru.albevex.orbix.settings;
using System.Collections.Generic;
using external.OrderedDictionary;
namespace ru.albevex.orbix.world.model.buildings
{
	class ArmyCampBuilding : ArmyBuilding, IArmyCampBuilding
	{
		UnitData tempCurrentTrainingUnit;
		public UnitData CurrentTrainingUnit
		{
			get
			{ 
				return tempCurrentTrainingUnit;  
			}
			private set { tempCurrentTrainingUnit = value; }	
		}

		public UnitData FutureTrainingUnit{ get; set; }


		private ICooldownItem currentCooldown;

		public global::external.OrderedDictionary.OrderedDictionary<int, int> TrainingQueue{ get; set; }

		private bool isTraining;

		[Inject]
		public IContainer Container{ protected get; set; }

		private ArmyCampFire armyCampFire;

		/// <summary>
		/// Searches the children on each access until a component is found, then returns the cached
		/// one.
		/// </summary>
		public ArmyCampFire CachedArmyCampFire
		{
			get
			{
				if (armyCampFire == null)
					armyCampFire = gameObject.GetComponentInChildren<ArmyCampFire>();
				return armyCampFire;
			}
		}


		private ArmyCampCounter armyCampCounter;

		public ArmyCampCounter CachedArmyCampCounter
		{
			get
			{
				if (armyCampCounter == null)
					armyCampCounter = gameObject.GetComponentInChildren<ArmyCampCounter>();
				return armyCampCounter;
			}
		}


		private ArmyCampUnits armyCampUnits;

		public ArmyCampUnits CachedArmyCampUnits
		{
			get
			{
				if (armyCampUnits == null)
					armyCampUnits = gameObject.GetComponentInChildren<ArmyCampUnits>();
				return armyCampUnits; 
			}
		}

		private IBaseFX trainingEffect;

		private UnitData GetUnitData(int unitId)
		{
			int level = GetProfileManager().GetUnitLevel(unitId);
			return GameDataManager.GetUnit(unitId, level);
		}

		private UnitData GetUnitData(int unitId, byte[] unitLevels)
		{
			return GameDataManager.GetUnit(unitId, unitLevels[unitId]);
		}
		private ResourceMap GetUnitCost(int unitId)
		{
			int level = GetProfileManager().GetUnitLevel(unitId);
			return GameDataManager.GetUnitCost(unitId, level);
		}

		/// <summary>
		/// The elapsed time of the current cooldown truncated to int, or 0 when no cooldown is set.
		/// </summary>
		public int CurrentTime
		{
			get
			{
				return (currentCooldown != null) ? (int) currentCooldown.ElapsedTime : 0;
			}
		}
			
		int trainingCounter;
		/// <summary>
		/// Units is created here so the inherited space calculations can iterate it from the start.
		/// </summary>
		public ArmyCampBuilding() : base()
		{
			this.Units = new System.Collections.Generic.List<int>();
		}


		IArmyCampListener listener;

		ICooldownItem trainingCooldown;


		protected override void Start()
		{
			base.Start();
			UpdateCounterTable();
		}


		public void AddUnitForInit(int id)
		{
			base.AddUnit(id);
		}

		public void ClearUnits()
		{
			Units.Clear();
		}

		public override void AddUnit(int id)
		{
			base.AddUnit(id);

			OnUnitsChanged();
		}

		public override void RemoveUnit(int id)
		{
			base.RemoveUnit(id);
			// During an attack the list shrinks without notifying the listener or refreshing the
			// camp visuals.
			if (GameManager.GetCurrentState() != GameState.Attack)
			{
				OnUnitsChanged();
			}
		}

		int currentCounterUnitId = -1;

		float startQueueTime;
		ICooldownItem queueLifetimeCooldown;
		float elapsedTime;
	

		public void OnUnitsChanged()
		{
			if (listener != null)
			{
				// Capacity minus available space equals used space, so the listener receives the
				// occupied troop count.
				listener.OnTroopsCountChanged(GetTroopsCapacity() - GetAvailableSpace());
			}

			// The fire is green while any space remains; at zero or below it is not.
			CachedArmyCampFire.SetFireGreen(GetAvailableSpace() > 0);
			CachedArmyCampCounter.SetUnitCount(GetUsedSpace(), GetTroopsCapacity());
			CachedArmyCampUnits.UpdateUnits();
		}


		private void UpdateCounterTable()
		{
			// Only a Ready building sets up its counter. The flag passed to Init is whether the
			// parent sector's layer type is Sector.
			if (state == BuildingState.Ready)
			{
				CachedArmyCampCounter.Init((ParentSector.GetSectorLayerType() == SectorLayerType.Sector));
				CachedArmyCampCounter.SetUnitCount(GetUsedSpace(), GetTroopsCapacity());

			}


		}


		public void ClearUnitsAndUpdate()
		{
			ClearUnits();
			OnUnitsChanged();		
		}

	}


}

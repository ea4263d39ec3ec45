/*
 * Town hall storage that also ties the planet's sector limits to its level, reports HP changes,
 * turns lost HP into PVP points and, during attacks, arms itself with weapon controllers. Level
 * changes update camp limits and raise level events, except on PVP planets, and every level change
 * rechecks visible sectors. Damage does not steal its resources because StealResources is empty.
 * Loot added through EnemyChangeResourceStored uses the town hall rate.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.utils;
using System;
using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings
{
	public class TownhallBuilding : StorageBuilding, ITownHallBuilding
	{
		int mainWeaponId;
		int mainWeaponLvl;

		[IoC.Inject]
		public IBattleDeckManager BattleDeckManager { get; set; }

		[IoC.Inject]
		public depend.IPlatformDependent PlatformDependent { get; set; }

		public Action OnTownHallLevelChanged { get; set; }

		public Action<int, int> OnChangeHP { get; set; }

		public TownhallBuilding()
		{
		}

		protected override void StartInit()
		{
			// Switches the view to its non-attack form before the base setup runs.
			View.GetComponent<TownhallInformer>().ChackView(false);
			base.StartInit();
			if (!(ParentSector.Planet is PVPPlanet))
			{
				ParentSector.Planet.SetCampLimits(GameDataManager.GetAvailableSectorsAmount(level));
			}
		}

		protected override void OnChangeLevel()
		{
			base.OnChangeLevel();
			if (!(ParentSector.Planet is PVPPlanet))
			{
				ParentSector.Planet.SetCampLimits(GameDataManager.GetAvailableSectorsAmount(level), true);
				OnTownHallLevelChanged.TryCall();
				PlatformDependent.OnChangeLevelTownHoll(GetLevel());
			}
			ParentSector.Planet.CheckViewSectors();
		}

		protected override float GetLootRate()
		{
			return ParentSector.Planet.GetTownHallLootRate();
		}

		protected override void StealResources(float damage)
		{
		}

		public override void SetDamage(int damage)
		{
			base.SetDamage(damage);
			OnChangeHP.TryCall(maxHP, currentHP);
		}

		public override void UpdateHP()
		{
			base.UpdateHP();

			OnChangeHP.TryCall(maxHP, currentHP);
		}

		public int CountPVPPoints
		{
			get
			{
				// One point per third of max HP lost, rounded down, with 3 only at 0 HP: with 900
				// max HP, 500 left gives 1 and 1 left gives 2.
				float step = maxHP / 3f;

				if (currentHP == 0)
				{
					return 3;
				}

				return (int)((maxHP - currentHP) / step);
			}
		}

		public IDefenseBuildingController MainController { get; private set; }

		public void ChangeWeapon(int weponId)
		{
			mainWeaponId = weponId;
		}

		public void InitAttackScript()
		{
			View.GetComponent<TownhallInformer>().ChackView(true);

			// The machine added below is weapon 100 at the town hall's current level.
			int newWeapon = 100;
			int curLvl = GetLevel();


			if (curLvl != -1)
			{
				mainWeaponLvl = curLvl;
			}

			// A town hall at level 0 or below gets no weapon controllers.
			if (GetLevel() <= 0)
			{
				return;
			}

			var idleController = this.GetComponentInChildren<IdleBuildingAnimationController>();
			if (idleController != null)
			{
				idleController.StopIdle();
			}

			if (newWeapon == -1)
			{
				AddMachine(mainWeaponId, GetProfileManager().GetWeaponLevel(mainWeaponId));
			}
			else
			{
				ChangeWeapon(newWeapon);
				AddMachine(newWeapon, curLvl);
			}
		}

		private void AddMachine(int id, int lvl)
		{
			WeaponData weapon = GameDataManager.GetWeapon(id, lvl);
			// The controller type is looked up by name in the ru.albevex.orbix.world.units
			// namespace, using the weapon's MainMachine.
			IDefenseBuildingController defenseBuildingController = gameObject.AddComponent(Type.GetType("ru.albevex.orbix.world.units." + weapon.MainMachine)) as IDefenseBuildingController;
			defenseBuildingController.SetBuilding(this);
			defenseBuildingController.SetWeaponConfig(weapon);
			defenseBuildingController.Initialize();
			defenseBuildingController.InitializeStates();

			// Only the controller for the selected main weapon becomes MainController.
			if (mainWeaponId == id)
			{
				MainController = defenseBuildingController;
				mainWeaponLvl = lvl;
			}

			// A weapon may chain a parallel machine, which is added at the same level; an id of -1
			// ends the chain.
			if (weapon.ParallelMachineId != -1)
			{
				AddMachine(weapon.ParallelMachineId, lvl);
			}
		}

		public void DeactivateAttackScript()
		{
			// Removes every defense controller on this object, both main and parallel.
			var defences = this.GetComponents<IDefenseBuildingController>();
			foreach (var def in defences)
			{
				GameObject.Destroy(def as MonoBehaviour);
			}
		}
	}
}

/*
 * Adds the Tesla tower's idle animation controller when a non-prototype tower with a non-zero
 * level initializes, and removes it when a level change begins.
 */
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings
{
	public class TeslaTowerBuilding : DefenseBuilding
	{
		IdleBuildingAnimationController idleController;

		protected override void Init()
		{
			base.Init();
			if (!ParentSector.IsPrototype && level != 0)
			{
				idleController = gameObject.AddComponent<TeslaTowerAnimationController>();
			}
		}

		protected override void StartChangingBuildingLevel(int fromLvl)
		{
			base.StartChangingBuildingLevel(fromLvl);
			if (idleController != null)
			{
				Destroy(idleController);
			}
		}
	}
}

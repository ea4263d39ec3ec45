/*
 * Pays the teleport cost for the town hall's current level to search for a random PvP planet.
 */
using ru.albevex.orbix.external.models;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class TryLoadPlanetRandom : BaseAction
	{
		public TryLoadPlanetRandom()
		{
		}

		public override bool DoAction()
		{
			TeleportCostData data = mmController.GameDataManager.GetTeleportCostData(mmController.UserProfileManager.Townhall.GetLevel());
			var price = data.GetResourceBuildCost();
			bool isEnough = CheckResources(price);
			if (isEnough)
			{
				// The cost has already been deducted by this point, and true is returned whether
				// or not RequestBattlePVP accepts. Only an accepted request leaves mission mode
				// and initialises the attack context.
				if (GameManager.RequestBattlePVP())
				{
					AttackManager.IsMissions = false;
					rootContext.Attack.Init();
				}
				return true;
			}
			return false;
		}
	}
}

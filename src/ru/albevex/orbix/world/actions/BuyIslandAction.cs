/*
 * Buys the next island, with a cost looked up from the current island count, so each purchase is
 * priced by how many islands the planet already has. A free builder is needed first.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class BuyIslandAction:BaseAction
	{
		public BuyIslandAction()
		{
		}

		public override bool DoAction()
		{
			if (!CheckBuilder())
			{
				return false;
			}
			int islandsCount = Profiles.UserPlanet.GetIslandsCount();
			ResourceMap cost = GameDataManager.GetIslandCost(islandsCount);
			bool isEnough = CheckResources(cost);
			if (isEnough)
			{
				SectorUIManager.EndMoveMode();
				// This runs after the cost has been deducted, so the move mode is closed and the
				// island is confirmed in that same branch.
				Profiles.UserPlanet.ConfirmNewIsland();
                mmController.popupManager.Show();
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}

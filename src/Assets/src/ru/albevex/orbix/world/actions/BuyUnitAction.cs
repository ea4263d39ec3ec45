/*
 * Charges for training the unit that the selected army camp has queued next, pricing it at the
 * player's current level for that unit type; it returns whether the charge succeeded. On a
 * shortfall, the resource offer is built with a coefficient of 10.
 */
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace Assets.src.ru.albevex.orbix.world.actions
{
	class BuyUnitAction:BaseAction
	{
		public BuyUnitAction()
		{
		}

		public override bool DoAction()
		{
			IArmyCampBuilding building = SectorUIManager.GetBuilding<IArmyCampBuilding>();
			int unitID = building.FutureTrainingUnit.TypeID;
			int unitLevel = UserProfileManager.GetUnitLevel(unitID);

			// With addCoef 10, the offered shortfall is price times 10 minus stored. For example,
			// a cost of 50 gold with 200 stored gives an offer of 300 gold instead of nothing.
			if(CheckResources(GameDataManager.GetUnitCost(unitID, unitLevel), 10))
			{
				return true;
			}

			return false;
		}
	}
}

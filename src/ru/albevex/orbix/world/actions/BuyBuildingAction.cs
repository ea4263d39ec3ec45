/*
 * Places the prototype building on the selected sector once a builder is free and its cost has
 * been paid. It then refreshes the selection and links the new building's completion to the
 * sector-changed callback.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
    public class BuyBuildingAction: BaseAction
	{
		public BuyBuildingAction()
		{
		}

        public override bool DoAction()
		{
            IBuilding selectedBuilding = SectorUIManager.GetSelectedSector().GetBuilding();
            // The builder is checked first, so a missing builder prompts before any resources are
            // spent.
            if (!CheckBuilder())
            {
                return false;
            }
            // On success CheckResources has already deducted the cost, so the building must be
            // placed in this branch.
            bool isEnough = CheckResources(selectedBuilding.GetBuildingCost());
            if (isEnough)
            {
                SectorUIManager.EndMoveMode();
                Profiles.UserPlanet.BuildCurrentPrototype(SectorUIManager.GetSelectedSector());

                SectorUIManager.OnSelectedSectorChanged.TryCall();

                // The building is read again after BuildCurrentPrototype, so the handler is
                // attached to the newly built object.
                SectorUIManager.GetBuilding().OnActionFinished += SectorUIManager.OnActiveSectorObjectChanged;

                return true;
            }
            else
            {
                return false;
            }
        }
	}
}

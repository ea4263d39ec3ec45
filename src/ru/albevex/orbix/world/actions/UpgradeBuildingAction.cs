/*
 * Upgrades the building in the selected sector once the town hall level, builder and next-level
 * cost checks all pass. It then notifies sector listeners and returns to the root screen.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.actions
{
public class UpgradeBuildingAction : BaseAction
{
    #region constructor

    public UpgradeBuildingAction()
    {
    }

    #endregion

    #region interface implementation

    /// <summary>
    /// The checks run in order and the first failure returns false, so the upgrade starts only
    /// after all three have passed.
    /// </summary>
    public override bool DoAction()
    {
        if (!CheckTHLevel())
            return false;

        if (!CheckBuilder())
            return false;

        bool checkResources = CheckResources(SectorUIManager.GetBuilding().GetNextLevelBuildCost());

        if (checkResources)
        {
            SectorUIManager.GetSelectedSector().GetBuilding().StartUpgrade();
            SectorUIManager.OnSelectedSectorChanged.TryCall();

            // выходим к корневому экрану
            mmController.BackToRoot();
            
            return true;
        }

        return false;

    }
    #endregion
}
}

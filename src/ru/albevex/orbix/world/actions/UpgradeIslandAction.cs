/*
 * Raises the current battle-deck island by one level when the next level exists and the player
 * holds its card count and research cost. It then refreshes the battle cards window if that window
 * is on the menu stack, goes back one screen and grants experience.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.actions
{
public class UpgradeIslandAction : BaseAction
{
    #region constructor

    public UpgradeIslandAction()
    {
    }

    #endregion

    #region interface implementation

    public override bool DoAction()
    {
        IslandData currentIsland = BattleDeckManager.CurrentUpgradIsland;

        IslandData newIsland = GameDataManager.GetIsland(currentIsland.Level + 1);
        // If there is no data for level + 1, the action returns false and nothing is changed.
        if (newIsland == null) return false;

        ResourceMap upgradeIsland = ResourceMap.StringToResourceMap(newIsland.ResearchCost);

        // Both checks are evaluated before the test; CheckResources runs only when the card
        // check passes.
        var hasCard = CheckBuyManager.CheckIslandCard(newIsland.ResearchCardCount);
        bool checkResources = hasCard && CheckResources(upgradeIsland);
        if (hasCard && checkResources)
        {
            BattleDeckManager.UpgradeIsland();

            if (mmController.IsStateInStackCall(MainMenuState.WindowBattleCards))
                rootContext.WindowBattleCards.Init(false);

            mmController.Back();

            rootContext.Player.ShowAddExpAnim = true;
            // Experience comes from the level being left, so going from level 3 to 4 grants the
            // Exp from the level 3 data.
            UserProfileManager.AddExperience(currentIsland.Exp);

            return true;
        }

        return false;

    }
    #endregion
}
}

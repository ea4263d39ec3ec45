/*
 * Levels up the battle-deck unit being upgraded when data for its next level exists and both the
 * card and resource checks pass. It then refreshes the deck settings window, and the battle cards
 * window if it is on the stack, goes back one screen and adds experience.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.actions
{
public class UpgradeUnitAction : BaseAction
{
    #region constructor

    public UpgradeUnitAction()
    {
    }

    #endregion

    #region interface implementation

    public override bool DoAction()
    {
        UnitData currentUnit = BattleDeckManager.CurrentUpgradeUnit;

        UnitData newUnit = GameDataManager.GetUnit(currentUnit.TypeID, currentUnit.Level + 1);
        if (newUnit == null) return false;

        ResourceMap upgradeUnit = ResourceMap.StringToResourceMap(newUnit.ResearchCost);

        var hasCard = CheckBuyManager.CheckUnitCard(newUnit.TypeID, newUnit.ResearchCardCount);
        // The card check runs first and resources are checked only when the cards are there; the
        // upgrade goes ahead only if both pass.
        bool checkResources = hasCard && CheckResources(upgradeUnit);
        if (hasCard && checkResources)
        {
            BattleDeckManager.UpgradeUnit(currentUnit.TypeID);
            
            rootContext.BattleDeckSetting.Init(false);

            if (mmController.IsStateInStackCall(MainMenuState.WindowBattleCards))
                rootContext.WindowBattleCards.Init(false);

            mmController.Back();

            rootContext.Player.ShowAddExpAnim = true;
            // Experience is taken from currentUnit, so the level before the upgrade decides the
            // amount.
            UserProfileManager.AddExperience(currentUnit.Exp);

            return true;
        }

        return false;

    }
    #endregion
}
}

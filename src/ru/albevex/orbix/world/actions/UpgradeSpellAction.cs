/*
 * Raises the spell being upgraded by one level when the next level exists and the player holds
 * enough of its cards and the research cost. It then refreshes the alchemist window, and the
 * battle cards window if that is on the stack, goes back one screen and grants experience.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.actions
{
public class UpgradeSpellAction : BaseAction
{
    #region constructor

    public UpgradeSpellAction()
    {
    }

    #endregion

    #region interface implementation

    public override bool DoAction()
    {
        SpellData currentSpell = BattleDeckManager.CurrentUpgradeSpell;

        // The next level is looked up by the same type id; if it is null, the action stops here
        // and returns false.
        SpellData newSpell = GameDataManager.GetSpell(currentSpell.TypeID, currentSpell.Level + 1);
        if (newSpell == null) return false;

        ResourceMap upgradeSpell = ResourceMap.StringToResourceMap(newSpell.ResearchCost);

        var hasCard = CheckBuyManager.CheckSpellCard(newSpell.TypeID, newSpell.ResearchCardCount);
        bool checkResources = hasCard && CheckResources(upgradeSpell);
        if (hasCard && checkResources) 
        {
            BattleDeckManager.UpgradeSpell(currentSpell.TypeID);
            
            rootContext.AlchemistWindow.Init(false);

            if (mmController.IsStateInStackCall(MainMenuState.WindowBattleCards))
                rootContext.WindowBattleCards.Init(false);

            mmController.Back();

            rootContext.Player.ShowAddExpAnim = true;
            // Uses the Exp from the old level's data, which was read before the upgrade.
            UserProfileManager.AddExperience(currentSpell.Exp);

            return true;
        }

        return false;

    }
    #endregion
}
}

/*
 * Levels up the weapon being upgraded when its next level exists and the card and resource checks
 * pass. It then refreshes open windows, goes back one screen and adds the old level's experience.
 * The change-weapon window is refreshed only when the selected sector holds a defense building.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.actions
{
public class UpgradeWeaponAction : BaseAction
{
    #region constructor

    public UpgradeWeaponAction()
    {
    }

    #endregion

    #region interface implementation

    public override bool DoAction()
    {
        WeaponData currentWeapon = BattleDeckManager.CurrentUpgradeWeapon;

        WeaponData newWeapon = GameDataManager.GetWeapon(currentWeapon.TypeID, currentWeapon.Level + 1);
        if (newWeapon == null) return false;

        ResourceMap upgradeWeapon = ResourceMap.StringToResourceMap(newWeapon.ResearchCost);

        var hasCard = CheckBuyManager.CheckWeaponCard(newWeapon.TypeID, newWeapon.ResearchCardCount);
        bool checkResources = hasCard && CheckResources(upgradeWeapon);
        if (hasCard && checkResources)
        {
            BattleDeckManager.UpgradeWeapon(currentWeapon.TypeID);

            // With no selected sector the refresh is skipped; the null test comes first so that
            // GetBuilding is never called on nothing.
            if (SectorUIManager.GetSelectedSector() != null)
            {
                IBuilding bld = SectorUIManager.GetSelectedSector().GetBuilding();
                // Other building types leave the change-weapon window as it is.
                if (bld is IDefenseBuilding)
                {
                    rootContext.ChangeWeapon.Init(false);
                }
            }

            if (mmController.IsStateInStackCall(MainMenuState.WindowBattleCards))
                rootContext.WindowBattleCards.Init(false);

            mmController.Back();

            rootContext.Player.ShowAddExpAnim = true;
            // As in the other upgrade actions, the amount is the Exp of the level being left.
            UserProfileManager.AddExperience(currentWeapon.Exp);

            return true;
        }

        return false;

    }
    #endregion
}
}

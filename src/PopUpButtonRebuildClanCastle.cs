/*
 * Popup button that asks for confirmation to rebuild the clan castle. Once confirmed, it returns
 * the menu to the Start state and then starts the selected building's upgrade.
 */
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.common;
using IoC;

public class  PopUpButtonRebuildClanCastle : src.PopupSrc.PopupButtonBase
{
    [Inject]
    public ISectorUIManager SectorUIManager { private get; set; }

    protected override void Click()
    {
        mmController.ShowRebuildClanCastle(OnRebuildConfirmed);
    }

    public void OnRebuildConfirmed()
    {
        mmController.ChangeState(MainMenuState.Start, true, true);
        this.SectorUIManager.GetBuilding().TryStartUpgrade();
    }

    public override int GetPriority()
    {
        return 1;
    }
}

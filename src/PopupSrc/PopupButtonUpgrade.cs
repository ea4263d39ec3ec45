/*
 * Popup button that switches the main menu to the building upgrade window, at priority 3.
 */
using UnityEngine;
using src.Interfaces;
using IoC;

namespace src.PopupSrc
{
    public class PopupButtonUpgrade : PopupButtonBase
    {
        protected override void Click()
        {
            mmController.ChangeState(MainMenuState.WindowUpgradeBuilding, true, false);
        }

        public override int GetPriority()
        {
            return 3;
        }
    }
}

/*
 * Popup button that switches the main menu to the ChangeWeapon state, at priority 5.
 */
using UnityEngine;

namespace src.PopupSrc
{
    public class PopupChangeWeapon : PopupButtonBase
    {
        protected override void Click()
        {
            mmController.ChangeState(MainMenuState.ChangeWeapon, true, false);
        }

        public override int GetPriority()
        {
            return 5;
        }
    }
}

/*
 * Popup button that switches the main menu to the unit shop window, at priority 4.
 */
using src.Interfaces;
using ru.albevex.orbix.world.common;
using IoC;

namespace src.PopupSrc
{
    public class PopupButtonTrain : PopupButtonBase
    {
        protected override void Click()
        {
            mmController.ChangeState(MainMenuState.WindowShopUnits, true, false);
        }

        public override int GetPriority()
        {
            return 4;
        }
    }
}

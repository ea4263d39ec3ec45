/*
 * A popup button that switches the main menu to the shop state, with priority 1.
 */
using ru.albevex.orbix.world.common;

namespace src.PopupSrc
{
    public class PopupButtonBuild : PopupButtonBase
    {
        protected override void Click()
        {            
            mmController.ChangeState(MainMenuState.Shop);
        }        

        public override int GetPriority()
        {
            return 1;
        }   
    }
}

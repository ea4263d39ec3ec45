/*
 * A popup button that switches the main menu to the battle cards window, with priority 4.
 */
using ru.albevex.orbix.world.common;

namespace src.PopupSrc
{
    public class PopupButtonAlchemist : PopupButtonBase
    {
        protected override void Click()
        {
            mmController.ChangeState(MainMenuState.WindowBattleCards);
        }

        public override int GetPriority()
        {
            return 4;
        }
    }
}

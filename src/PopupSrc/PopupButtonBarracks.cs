/*
 * A popup button that opens the battle cards window and reports priority 4, as the alchemist
 * button does.
 */
using ru.albevex.orbix.world.common;

namespace src.PopupSrc
{
    public class PopupButtonBarracks : PopupButtonBase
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

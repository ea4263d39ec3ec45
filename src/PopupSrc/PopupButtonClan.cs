/*
 * Popup button that switches the main menu to the Clan state, at priority 1.
 */
namespace src.PopupSrc
{
    public class PopupButtonClan : PopupButtonBase
    {

        protected override void Click()
        {
            mmController.ChangeState(MainMenuState.Clan, true, true);
        }

        public override int GetPriority()
        {
            return 1;
        }
    }
}

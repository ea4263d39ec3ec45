/*
 * A popup button that finishes a building move and then calls the popup manager's Show, reporting
 * priority 1.
 */
using src.Interfaces;

namespace src.PopupSrc
{
    public class PopupButtonBuildingMoveConfirm : PopupButtonBase
    {
        [IoC.Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            SectorUIManager.FinishBuildingMove();
            mmController.popupManager.Show();
        }
     
        public override int GetPriority()
        {
            return 1;
        }
    }
}

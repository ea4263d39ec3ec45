/*
 * A popup button that cancels a building move, then calls the popup manager's Show. It reports
 * priority 0.
 */
using src.Interfaces;

namespace src.PopupSrc
{
    public class PopupButtonBuildingMoveCancel : PopupButtonBase
    {
        [IoC.Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            SectorUIManager.CanceBuildingMove();
            mmController.popupManager.Show();
        }

        public override int GetPriority()
        {
            return 0;
        }
    }
}

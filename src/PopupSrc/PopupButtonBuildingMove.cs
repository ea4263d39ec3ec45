/*
 * A popup button that starts moving the selected building and then calls the popup manager's Show.
 * Priority 5.
 */
using src.Interfaces;

namespace src.PopupSrc
{
    public class PopupButtonBuildingMove : PopupButtonBase
    {
        [IoC.Inject]
        public ISectorUIManager SectorUIManager { private get; set; }



        protected override void Click()
        {
            SectorUIManager.StartBuildingMove();
            mmController.popupManager.Show();
        }

        public override int GetPriority()
        {
            return 5;
        }
    }
}

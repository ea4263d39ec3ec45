/*
 * Popup button that cancels the placement of a new building. While the tutorial is active, the
 * click goes only to the tutorial controller, and the build is not cancelled through the sector UI
 * manager.
 */
using IoC;
using UnityEngine;
using ru.albevex.orbix.tutorial;
using src.Interfaces;
using ru.albevex.orbix.world.model;

namespace src.PopupSrc
{
    public class PopupButtonCancelNewBuilding : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUiManager { private get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        [Inject]
        public ITutorialController TutorialController { private get; set; }

        protected override void Click()
        {
            if (TutorialController.IsActive)
            {
                TutorialController.OnPopupButtonCancelNewBuilding();
                return;
            }
            SectorUiManager.CancelBuild();
        }

        public override int GetPriority()
        {
            return 0;
        }
    }
}

/*
 * Popup button that confirms a new placement: an island prototype is bought as an island, and
 * anything else as a building. The tutorial controller, when active, is notified after the
 * purchase attempt.
 */
using IoC;
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.tutorial;

namespace src.PopupSrc
{
    public class PopupButtonConfirmNewBuilding : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUiManager { private get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        [Inject]
        public ITutorialController TutorialController { private get; set; }

        protected override void Click()
        {
            if (Profiles.UserPlanet.IsIslandPrototype)
            {
                Profiles.UserPlanet.TryBuyIsland();
            }
            else
            {
                Profiles.UserPlanet.TryBuyBuilding();
            }

            if(TutorialController.IsActive)
            {
                TutorialController.OnPopupButtonConfirmNewBuilding();
            }
        }

        public override int GetPriority()
        {
            return 1;
        }
    }


}

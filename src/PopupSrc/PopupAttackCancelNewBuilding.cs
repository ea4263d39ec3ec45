/*
 * A popup button that cancels the building being placed during an attack. On an island prototype
 * it cancels the island build, and otherwise the new building. Either way it clears the selected
 * sector, selects index -1 in the attack's available defence list, and shows the deck again.
 */
using src.Interfaces;

using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.tutorial;

namespace src.PopupSrc
{
    public class PopupAttackCancelNewBuilding : PopupButtonBase
    {
        [IoC.Inject] public ISectorUIManager SectorUiManager { private get; set; }
        [IoC.Inject] public IProfiles Profiles { private get; set; }
        [IoC.Inject] public ITutorialController TutorialController { private get; set; }

        protected override void Click()
        {
            // The planet's IsIslandPrototype flag decides whether the island build or the regular
            // new building is cancelled.
            if (this.Profiles.CurrentPlanet.IsIslandPrototype)
            {
                this.SectorUiManager.CancelBuildIsland();
                this.Profiles.CurrentPlanet.SetSelectedSector(null);
            }
            else
            {
                this.SectorUiManager.CancelNewBuilding();
                this.Profiles.CurrentPlanet.SetSelectedSector(null);
            }

            // Both branches lead here, so the defence selection and deck reset happen whichever
            // kind of placement was cancelled.
            this.GetRootContext().AttackPVP.AvailableDefence.SelectItem(-1);
            this.GetRootContext().AttackPVP.ShowDeck = true;
        }

        public override int GetPriority()
        {
            // The same priority as the matching confirm button.
            return 1;
        }
    }
}

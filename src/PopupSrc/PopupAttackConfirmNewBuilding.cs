/*
 * A popup button that confirms placement during an attack. It uses the island when the current
 * planet is an island prototype, and otherwise uses the defence building, both through the root
 * context's attack data.
 */
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.tutorial;
using src.Interfaces;

namespace src.PopupSrc
{
    public class PopupAttackConfirmNewBuilding : PopupButtonBase
    {
        [IoC.Inject] public ISectorUIManager SectorUiManager { private get; set; }
        [IoC.Inject] public IProfiles Profiles { private get; set; }
        [IoC.Inject] public ITutorialController TutorialController { private get; set; }
        [IoC.Inject] public ISpawnUnitManager SpawnUnitManager { get; set; }

        protected override void Click()
        {
            // The same IsIslandPrototype check as the cancel button decides which placement is
            // confirmed.
            if (this.Profiles.CurrentPlanet.IsIslandPrototype)
            {
                this.GetRootContext().AttackPVP.UseIsland();
            }
            else
            {               
                this.GetRootContext().AttackPVP.UseDefenceBuilding();            
            }
        }

        public override int GetPriority()
        {
            // Shares priority 1 with the cancel button.
            return 1;
        }
    }
}

/*
 * Popup button that, when clicked with a sector selected, switches the main menu to the EditModHub
 * state. Its fixed priority is 5.
 */
using UnityEngine;
using src.Interfaces;
using src.PopupSrc;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using IoC;

namespace Assets.GUI.src.PopupSrc
{
    /// <summary>
    /// Открытие окна Info модхаба
    /// </summary>
    public class PopUpEditModHubInfo : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            // The null check is the only guard, so a click with no sector selected is ignored.
            if (this.SectorUIManager.GetSelectedSector() != null)
            {
                mmController.ChangeState(MainMenuState.EditModHub, true, false);
            }
        }

        public override int GetPriority()
        {
            return 5;
        }
    }
}

/*
 * Popup button that switches to the EditModeWindowInfo state when a sector is selected and
 * otherwise ignores the click. Unlike PopupButtonInfo, it has no core fallback.
 */
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.common;
using IoC;

namespace src.PopupSrc
{
    /// <summary>
    /// Открытие окна Info о здании/юнитах
    /// </summary>
    public class PopupEditModeInfo : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            if (this.SectorUIManager.GetSelectedSector() != null)
            {
                mmController.ChangeState(MainMenuState.EditModeWindowInfo, true, false);
            }
        }

        public override int GetPriority()
        {
            return 5;
        }
    }
}

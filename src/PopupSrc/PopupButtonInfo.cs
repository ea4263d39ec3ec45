/*
 * Popup button that opens an info window. It opens the building info window when a sector is
 * selected, and otherwise the core info window when the selected object lies on the Core layer.
 */
using IoC;
using ru.albevex.orbix.world.common;
using src.Interfaces;
using UnityEngine;

namespace src.PopupSrc
{
    /// <summary>
    /// Открытие окна Info о здании/юнитах
    /// </summary>
    public class PopupButtonInfo : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            if (this.SectorUIManager.GetSelectedSector() != null)
            {
                mmController.ChangeState(MainMenuState.WindowInfoBuilding, true, false);
                // Returning here gives a selected sector precedence over a selected core.
                return;
            }
            if (this.SectorUIManager.GetSelectedObj() != null && this.SectorUIManager.GetSelectedObj().GetSectorLayerType() == SectorLayerType.Core)
            {
                mmController.ChangeState(MainMenuState.WindowInfoCore, true, false);
            }
        }

        public override int GetPriority()
        {
            return 0;
        }
    }
}

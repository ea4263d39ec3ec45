/*
 * Popup button for activating the selected core. While an activation timer is still running, it
 * shows a red message with the formatted remaining time. Once the timer reaches zero, it opens the
 * activation dialog with the core's cost.
 */
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using IoC;

namespace src.PopupSrc
{
    public class PopupButtonCoreActivation : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            // The cast assumes the selected object is a Core.
            Core core = (Core)this.SectorUIManager.GetSelectedObj();
            int timeLeft = core.GetActivationTimeLeft();
            if (timeLeft > 0)
            {
                
                string time = AlbevexHelper.GetTime(timeLeft, true, "{0}{1}{2}{3}");
                MainMenuController.Instance.ShowMessageRed(Localization.Get("CoreActivateTimer", true) + " " + time);
            }
            else
            {
                mmController.ShowDialogCoreActivation(core.GetCoreActivationCost());
            }
        }

        public override int GetPriority()
        {
            return 1;
        }
    }
}

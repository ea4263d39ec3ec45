/*
 * Popup button that cancels the selected object's current action. Click picks localized
 * confirmation text for the configured type and shows a confirmation dialog. On confirmation, the
 * matching cancel call goes to the sector UI manager, and the popup is shown again in every case.
 * Dependencies are injected in Start.
 */
using IoC;
using UnityEngine;
using src.Interfaces;

namespace src.PopupSrc
{
    public class PopupButtonCancel : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUiManager { private get; set; }
        [Inject]
        public global::ru.albevex.orbix.world.managers.IBuilderManager BuilderManager { private get; set; }

        /// <summary>
        /// Set per button instance; it decides both the dialog text and which cancel call runs.
        /// </summary>
        public BtnType type = BtnType.Upgrade;

        void Start()
        {
            MonoInjection.Inject(this);
        }

        protected override void Click()
        {
            // Both strings stay empty for a type not listed below, and the dialog is still shown.
            var title = string.Empty;
            var desc = string.Empty;
            switch (type)
            {
                case BtnType.Build:
                    title = Localization.Localize("CancelBuildingTitle");
                    desc = Localization.Localize("CancelBuildingDesc");
                    break;
                case BtnType.Upgrade:
                    title = Localization.Localize("CancelUpgradeTitle");
                    desc = Localization.Localize("CancelUpgradeDesc");
                    break;
                case BtnType.CoreActivation:
                    title = Localization.Localize("CoreActivationCancelTitle");
                    desc = Localization.Localize("CoreActivationCancelDesc");
                    break;
                case BtnType.Obstacle:
                    title = Localization.Localize("CancelObstacleTitle");
                    desc = Localization.Localize("CancelObstacleDesc");
                    break;
                case BtnType.ClanRebuild:
                    title = Localization.Localize("ClanBuildingCancelTitle");
                    desc = Localization.Localize("ClanBuildingCancelDesc");
                    break;
            }
            mmController.ShowCancelConfirmation(title, desc, OnCancelConfirmed);
        }

        void OnCancelConfirmed()
        {
            // Build, Upgrade and ClanRebuild all abort through AbortUpgrade. CoreActivation has no
            // case here, so confirming it only shows the popup again.
            switch (type)
            {
                case BtnType.Build:
                case BtnType.Upgrade:
                case BtnType.ClanRebuild:
                    // Cancelling is skipped once the remaining time is 3 or less: a left time of 3
                    // does nothing, while 4 aborts.
                    if (SectorUiManager.GetCurrentActionLeftTime() > 3)
                    {
                        SectorUiManager.AbortUpgrade();
                    }
                    break;
                case BtnType.Obstacle:
                    if(SectorUiManager.GetCurrentActionLeftTime() > 3)
                    {
                        SectorUiManager.CancelObstacleDestruction();
                    }
                    break;
            }

            mmController.popupManager.Show();
        }

        public override int GetPriority()
        {
            return 1;
        }
    }
}

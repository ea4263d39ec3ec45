/*
 * Popup button that reads the selected obstacle's localized type name, removal cost and reward,
 * and passes them to the main menu's obstacle removal dialog.
 */
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using IoC;

namespace src.PopupSrc
{
    public class PopupButtonObstacleRemove : PopupButtonBase
    {
        [Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            IObstacle obstacle = this.SectorUIManager.GetObstacle();
            // The obstacle type string is used as the localization key for the title.
            string title = Localization.Localize(obstacle.GetObstacleType());
            ResourceMap removeCost = obstacle.GetRemovalCost();
            ResourceMap reward = obstacle.GetReward();
            mmController.ShowDialogRemoveObstacle(title, removeCost, reward);
        }

        public override int GetPriority()
        {
            return 0;
        }
    }
}

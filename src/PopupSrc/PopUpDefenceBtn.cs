using UnityEngine;
using src.Interfaces;
using IoC;

namespace src.PopupSrc
{
    /// <summary>
    /// Opens the battle card window for defence.
    /// </summary>
    public class PopUpDefenceBtn : PopupButtonBase
    {
        protected override void Click()
        {
            mmController.ChangeState(MainMenuState.WindowBattleCards, true, false);
        }

        public override int GetPriority()
        {
            return 4;
        }
    }
}

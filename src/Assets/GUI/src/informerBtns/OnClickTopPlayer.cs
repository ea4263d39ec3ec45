/*
 * Opens a visit popup for a leaderboard entry. OnClick asks the virtual OnClickProcess to fill the
 * shared context field and shows the popup only when it returns true. Subclasses override
 * OnClickProcess, call the base, and add buttons to context before OnClick displays it.
 */
using EZData;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

namespace Assets.GUI.src.informerBtns
{
    public class OnClickTopPlayer : MonoBehaviour
    {
        public UIWidget bg;
        public TopPlayerContext Data;
        /// <summary>
        /// A new popup is built by each successful OnClickProcess; otherwise the field keeps the
        /// previous one.
        /// </summary>
        protected PopUpContext context;

        protected MainMenuController mmController { get { return MainMenuController.Instance; } }

        public void OnClick()
        {
            if (OnClickProcess())
            {
                mmController.ShowPopUpInWindow(context, bg, Data);
            }
        }

        public virtual bool OnClickProcess()
        {
            // Empty entries, and friend entries that are invite or loading placeholders, return
            // before the tap sound, so they make no sound. The player's own entry plays the sound
            // but shows nothing.
            if (Data.IsEmpty)
            {
                return false;
            }

            TopFriendContext fridata = Data as TopFriendContext;
            if (fridata != null)
            {
                if (fridata.IsInviteFriends || fridata.IsLoad)
                {
                    return false;
                }
            }

            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            if (Data.Id == this.GetRootContext().Player.Id)
            {
                return false;
            }

            context = new PopUpContext() { Title = Data.Name };

            context.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerVisit, NameBtn = "ClanMemberVisitButton", id = Data.Id });

            if (Data.IsInClan)
            {
                // The clan button carries the clan id instead of a player id, and its label is
                // passed through Localization.Localize here.
                context.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.ClanVisit, NameBtn = Localization.Localize("ClanMemberViewClan"), ClanId = Data.ClanId });
            }
            return true;
        }

        public void OnDrag(Vector2 delta)
        {
            mmController.HidePopUpInWindow();
        }

        public void OnPress(bool isDown)
        {
            mmController.HidePopUpInWindow();
        }
    }
}

/*
 * Builds the tap menu for one clan-member row. The row's NguiItemDataContext supplies a
 * PlayerContext, and OnClick fills a PopUpContext with buttons chosen from the viewer's and the
 * target's clan ranks. It then hands the popup to MainMenuController.ShowPopUpInWindow, anchored
 * on bg. Every popup starts with a visit button, and management buttons are added only when both
 * players share a clan. Dragging or pressing the row hides whatever popup the controller is
 * showing.
 */
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

namespace Assets.GUI.src.informerBtns
{
    public class OnClickClanPlayer : MonoBehaviour
    {
        /// <summary>
        /// Widget the popup is positioned against; it is passed to ShowPopUpInWindow unchanged.
        /// </summary>
        public UIWidget bg;

        protected MainMenuController mmController { get { return MainMenuController.Instance; } }

        public void OnClick()
        {
            // The tap sound plays before the self check, so tapping one's own row still makes a
            // sound even though no popup opens.
            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            NguiItemDataContext context = GetComponent<NguiItemDataContext>();
            // The cast assumes the row is bound to a PlayerContext; any other context type throws
            // InvalidCastException here.
            PlayerContext player = (PlayerContext)context.PublicContext;

            // Tapping the local player's own entry shows nothing.
            if (player.Id == this.GetRootContext().Player.Id)
            {
                return;   
            }

            PopUpContext pop = new PopUpContext() { Title = player.Name };

            pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerVisit, NameBtn = "ClanMemberVisitButton" , id = player.Id});
            
            var rootClanId = this.GetRootContext().Player.ClanId;
            var playerClanId = player.ClanId;

            // The -1 test keeps two clanless players, both with ClanId -1, from being treated as
            // clanmates and offered rank actions.
            if (rootClanId == playerClanId && playerClanId != -1)
            {
                // This is a rank matrix keyed first by the viewer's rank and then by the target's.
                // A viewer gets actions only on targets ranked below them, and a Member viewer
                // gets none. For example, a Co_Leader tapping an Elder gets Visit plus
                // demote-to-member and no kick button. Tapping a Member gets Visit,
                // promote-to-elder and kick.
                switch (this.GetRootContext().Player.PlayerStatusInClan)
                {
                    // A Leader can act on every rank except another Leader. Each lower rank gets a
                    // promote button, a demote button where a lower rank exists, and a kick
                    // button.
                    case PlayerContext.StatusInClan.Leader:
                        switch (player.PlayerStatusInClan)
                        {
                            case PlayerContext.StatusInClan.Leader:
                                break;
                            case PlayerContext.StatusInClan.Co_Leader:
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerPromToLeader, NameBtn = "ClanMemberPromLeaderButton", id = player.Id });
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerDemToElder, NameBtn = "ClanMemberDemElderButton", id = player.Id });
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerKickOut, NameBtn = "ClanMemberKickOutButton", id = player.Id });
                                break;
                            case PlayerContext.StatusInClan.Elder:
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerPromToColead, NameBtn = "ClanMemberPromColeadButton", id = player.Id });
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerDemoteToMember, NameBtn = "ClanMemberDemMemberButton", id = player.Id });
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerKickOut, NameBtn = "ClanMemberKickOutButton", id = player.Id });
                                break;
                            case PlayerContext.StatusInClan.Member:
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerPromoteToElder, NameBtn = "ClanMemberPromElderButton", id = player.Id });
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerKickOut, NameBtn = "ClanMemberKickOutButton", id = player.Id });
                                break;
                        }
                        break;
                    case PlayerContext.StatusInClan.Co_Leader:
                        switch (player.PlayerStatusInClan)
                        {
                            case PlayerContext.StatusInClan.Leader:
                                break;
                            case PlayerContext.StatusInClan.Co_Leader:
                                break;
                            case PlayerContext.StatusInClan.Elder:
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerDemoteToMember, NameBtn = "ClanMemberDemMemberButton", id = player.Id });
                                break;
                            case PlayerContext.StatusInClan.Member:
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerPromoteToElder, NameBtn = "ClanMemberPromElderButton", id = player.Id });
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerKickOut, NameBtn = "ClanMemberKickOutButton", id = player.Id });
                                break;
                        }
                        break;
                    // An Elder's only action is kicking plain Members.
                    case PlayerContext.StatusInClan.Elder:
                        switch (player.PlayerStatusInClan)
                        {
                            case PlayerContext.StatusInClan.Leader:
                                break;
                            case PlayerContext.StatusInClan.Co_Leader:
                                break;
                            case PlayerContext.StatusInClan.Elder:
                                break;
                            case PlayerContext.StatusInClan.Member:
                                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerKickOut, NameBtn = "ClanMemberKickOutButton", id = player.Id });
                                break;
                        }
                        break;
                    case PlayerContext.StatusInClan.Member:
                        break;
                }
            }

            // This line is reached for any clan relation, so a player from another clan or with no
            // clan still gets the single visit button. The target PlayerContext travels with the
            // popup.
            mmController.ShowPopUpInWindow(pop, bg, player);
        }

        /// <summary>
        /// Any drag on the row closes the open popup, so it does not stay behind while the list
        /// moves.
        /// </summary>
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

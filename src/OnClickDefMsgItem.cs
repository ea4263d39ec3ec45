/*
 * Shows a popup for the player named in a DefLogItemMsgContext row. Messages of the ClanForm type
 * also get a button to view the attached clan, placed before the visit button. Rows whose message
 * has no player show nothing.
 */
using UnityEngine;

public class OnClickDefMsgItem : MonoBehaviour
{
    public UIWidget bg;

    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    public void OnClick()
    {
        NguiItemDataContext context = GetComponent<NguiItemDataContext>();
        PlayerContext player = ((DefLogItemMsgContext)context.PublicContext).Player;
        DefLogItemMsgContext msg = (DefLogItemMsgContext) context.PublicContext;

        if (player != null)
        {
            PopUpContext pop = new PopUpContext() { Title = player.Name };
            // MsgType is stored as a byte, so the enum is cast for the comparison; msg.Clan is
            // read only in this case.
            if (msg.MsgType == (byte)DefLogItemMsgContext.Status.ClanForm)
            {
                pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.ClanVisit, NameBtn = Localization.Localize("ClanMemberViewClan"), ClanId = msg.Clan.ClanId });
            }
            pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerVisit, NameBtn = "ClanMemberVisitButton", id = player.Id });
            mmController.ShowPopUpInWindow(pop, bg, player);
        }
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

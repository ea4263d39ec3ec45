/*
 * Shows a popup with a single visit button for the player of a DefLogItemLogContext row, anchored
 * on bg. Dragging or pressing the row hides the controller's open popup.
 */
using UnityEngine;

public class OnClickDeflogItem : MonoBehaviour
{
    public UIWidget bg;

    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    public void OnClick()
    {
        NguiItemDataContext context = GetComponent<NguiItemDataContext>();
        PlayerContext player = ((DefLogItemLogContext)context.PublicContext).Player;
        PopUpContext pop = new PopUpContext() { Title = player.Name };

        pop.BtnsCol.Add(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerVisit, NameBtn = "ClanMemberVisitButton", id = player.Id });

        mmController.ShowPopUpInWindow(pop, bg, player);
    }

    /// <summary>
    /// Hiding on drag keeps the popup from staying behind while the list moves.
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

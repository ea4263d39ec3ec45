/*
 * Closes both the in-window popup and the send-troops popup on click.
 */
using UnityEngine;

public class OnClickHidePopupInWind : MonoBehaviour
{
    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    public void OnClick()
    {
        mmController.HidePopUpInWindow();
        mmController.HidePopUpSendTroops();
    }
}

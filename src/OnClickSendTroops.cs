/*
 * Plays the tap sound and opens the send-troops popup anchored on this object's own UIWidget.
 */
using UnityEngine;

public class OnClickSendTroops : MonoBehaviour
{
    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    public void OnClick()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        UIWidget bg = GetComponent<UIWidget>();
        mmController.ShowPopUpSendTroops(bg);
    }
}

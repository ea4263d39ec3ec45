using UnityEngine;

/// <summary>
/// The parts of a clan chat row that ChatScroll measures, and which kind of row the bound message makes it.
/// </summary>
public class ChatMessageInformer : MonoBehaviour
{
    public UIWidget flag;
    public new UIWidget name;
    public UIWidget OtherMessage;
    public bool IsSendTroops;
    public bool IsJoinRequest;
    public ChatMessageContext Message { get; private set; }

    public void UpdateAnchers(ChatMessageContext message)
    {
        Message = message;
        IsSendTroops = message.TroopsCapacity > 0;
        IsJoinRequest = message.IsJoinRequest;
        AnchorContainer anchors = GetComponent<AnchorContainer>();
        if (anchors != null)
        {
            anchors.UpdateAnchors();
        }
    }
}

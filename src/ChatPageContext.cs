using EZData;

/// <summary>
/// One chat page (global or clan) and its messages, oldest first.
/// </summary>
public class ChatPageContext : Context
{
    public enum PageType
    {
        global,
        clan
    }

    public readonly PageType Type;

    public ChatPageContext(PageType type)
    {
        Type = type;
    }

    readonly Collection<ChatMessageContext> _privateMessages = new Collection<ChatMessageContext>(false);
    public Collection<ChatMessageContext> Messages { get { return _privateMessages; } }
}

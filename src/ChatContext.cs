using System;
using EZData;
using IoC;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.clanserver.messages.request;
using ru.albevex.orbix.network;
using Assets.Common.Extensions;

/// <summary>
/// The chat window: the global and clan pages, the page shown, the text being typed. SendMsg posts the text to the
/// page's server (global: main connection, clan: clan connection); what arrives comes back through ChatModel into AddMsg.
/// </summary>
public class ChatContext : Context
{
    [Inject]
    public IConnection MainConnection { private get; set; }

    [Inject]
    public IClanConnection ClanConnection { private get; set; }

    // Raised with the page type whose list was emptied or got a new message, for the ChatScroll of that page.
    public static Action<ChatPageContext.PageType> OnClearItemsMsg;
    public static Action<ChatPageContext.PageType> OnItemInsertMsg;

    public Action OnChangePage;

    public readonly ChatPageContext GlobalChatPage = new ChatPageContext(ChatPageContext.PageType.global);
    public readonly ChatPageContext ClanChatPage = new ChatPageContext(ChatPageContext.PageType.clan);

    public ChatContext()
    {
        CurrentPage = GlobalChatPage;
    }

    public readonly VariableContext<ChatPageContext> CurrentPageEzVariableContext = new VariableContext<ChatPageContext>(default(ChatPageContext));

    public ChatPageContext CurrentPage
    {
        get { return CurrentPageEzVariableContext.Value; }
        set { CurrentPageEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ClanContext> MyClanEzVariableContext = new VariableContext<ClanContext>(default(ClanContext));

    public ClanContext MyClan
    {
        get { return MyClanEzVariableContext.Value; }
        set { MyClanEzVariableContext.Value = value; }
    }

    readonly Property<bool> _privateIsNullMyClanProperty = new Property<bool>();
    public Property<bool> IsNullMyClanProperty { get { return _privateIsNullMyClanProperty; } }
    public bool IsNullMyClan { get { return IsNullMyClanProperty.GetValue(); } set { IsNullMyClanProperty.SetValue(value); } }

    readonly Property<int> _privateCountClanNewMgsProperty = new Property<int>();
    public Property<int> CountClanNewMgsProperty { get { return _privateCountClanNewMgsProperty; } }
    public int CountClanNewMgs { get { return CountClanNewMgsProperty.GetValue(); } set { CountClanNewMgsProperty.SetValue(value); } }

    // The text in the chat input.
    readonly Property<string> _privateMessageProperty = new Property<string>();
    public Property<string> MessageProperty { get { return _privateMessageProperty; } }
    public string Message { get { return MessageProperty.GetValue(); } set { MessageProperty.SetValue(value); } }

    public ChatPageContext GetPage(ChatPageContext.PageType type)
    {
        return type == ChatPageContext.PageType.clan ? ClanChatPage : GlobalChatPage;
    }

    public void SelectPage(ChatPageContext.PageType type)
    {
        if (CurrentPage == GetPage(type))
        {
            return;
        }
        CurrentPage = GetPage(type);
        if (type == ChatPageContext.PageType.clan)
        {
            CountClanNewMgs = 0;
        }
        OnChangePage.TryCall();
    }

    /// <summary>
    /// Live clan messages on a page not shown count as new; history (isLoad) only fills the list.
    /// </summary>
    public void AddMsg(ChatPageContext.PageType type, ChatMessageContext msg, bool isLoad)
    {
        GetPage(type).Messages.Add(msg);
        if (isLoad)
        {
            return;
        }
        if (type == ChatPageContext.PageType.clan && CurrentPage != ClanChatPage)
        {
            CountClanNewMgs++;
        }
        OnItemInsertMsg.TryCall(type);
    }

    /// <summary>
    /// A donation update for a troop request: the request of the same publisher takes the new count, and goes once full.
    /// </summary>
    public void ChangeRequestTroopsMessage(ChatMessageContext msg)
    {
        Collection<ChatMessageContext> messages = ClanChatPage.Messages;
        for (int i = messages.Count - 1; i >= 0; i--)
        {
            ChatMessageContext request = messages.GetItem(i);
            if (request.PublisherId != msg.PublisherId || request.TroopsCapacity == 0)
            {
                continue;
            }
            request.TroopsReceived = msg.TroopsReceived;
            if (request.TroopsReceived >= request.TroopsCapacity)
            {
                messages.Remove(request);
                OnClearItemsMsg.TryCall(ChatPageContext.PageType.clan);
            }
            return;
        }
    }

    public void SendMsg()
    {
        string text = Message;
        if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
        {
            return;
        }
        if (CurrentPage == ClanChatPage)
        {
            if (MyClan == null)
            {
                return;
            }
            ClanConnection.SendMessage(new PostToChatRequest { text = text });
        }
        else
        {
            MainConnection.SendMessage(new PostToChat { text = text });
        }
        Message = string.Empty;
    }
}

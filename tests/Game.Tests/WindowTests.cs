using System;
using System.Collections.Generic;
using System.Reflection;
using Albevex.Serialization;
using generated.com.albevex.clanserver.messages.request;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using UnityEngine;
using Xunit;

// The windows as the program joins them: Main's container, RootModel building RootContext, MainMenuController.
[Collection("Game statics")]
public class WindowTests : IDisposable
{
    // Both servers' connections: keeps what the client sends and hands pushed commands to its listeners.
    public class RecordingConnection : IClanConnection
    {
        public readonly List<BasicCommand> Sent = new List<BasicCommand>();
        readonly Dictionary<Type, Action<BasicCommand>> listeners = new Dictionary<Type, Action<BasicCommand>>();
        public Action OnError { get; set; }
        public Action OnLoginError { get; set; }
        public void SendMessage(BasicCommand cmd) { Sent.Add(cmd); }
        public void SendMessage(BasicCommand cmd, Action<BasicCommand> callback) { Sent.Add(cmd); }
        public bool IsAuthorized() { return true; }
        public string GetSessinKey() { return "key"; }
        public void SetSessionKey(string sessionKey) { }
        public ConnectionIndex GetConnectionIndex() { return ConnectionIndex.MAIN; }
        public void Initialize(MonoBehaviour monoBehaviour, Action<BasicCommand> callback) { }
        public void RestoreSessinKey(Action<BasicCommand> callback) { }
        public void AddListener(Type type, Action<BasicCommand> callback) { Action<BasicCommand> a; listeners.TryGetValue(type, out a); listeners[type] = a + callback; }
        public bool RemoveListener(Type type, Action<BasicCommand> removeCallback) { return false; }
        public void Initialize(MonoBehaviour monoBehaviour, ClanLoginType loginType, IClanContext clan, Action<BasicCommand> callback) { }
        public void InitializeJoinRequest(MonoBehaviour monoBehaviour, int hostProfileId, IClanContext clan, Action<BasicCommand> callback) { }
        public void CloseConnect() { }
        public void Push(BasicCommand cmd) { listeners[cmd.GetType()](cmd); }
    }

    public class MainRecording : RecordingConnection { }
    public class ClanRecording : RecordingConnection { }

    readonly IoC.IContainer container;
    readonly RootModel model;
    readonly MainMenuController menu;

    public WindowTests()
    {
        Settings.IS_EDIT_MODE = false;
        RootModel.instance = null;
        // The scene's menu controller, with the objects it switches on and off.
        var menuGo = new GameObject("MainMenuController");
        menu = menuGo.AddComponent<MainMenuController>();
        foreach (FieldInfo f in typeof(MainMenuController).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(GameObject) && f.GetValue(menu) == null)
            {
                var child = new GameObject(f.Name);
                child.AddComponent<UISprite>();
                f.SetValue(menu, child);
            }
        }
        menu.RegisterDebug(new GameObject("DebugWindow"));
        menu.popupManager = menuGo.AddComponent<src.PopupSrc.PopupManager>();
        var go = new GameObject("RootModel");
        model = go.AddComponent<RootModel>();
        model.view = go.AddComponent<NguiRootContext>();
        RootModel.instance = model;
        container = new Main().container;
        container.Bind<IConnection>().AsSingle<MainRecording>();
        container.Bind<IClanConnection>().AsSingle<ClanRecording>();
        container.Inject(menu);
        container.Inject(menu.popupManager);
        container.Inject(model);
        model.Init();
    }

    public void Dispose()
    {
        RootModel.instance = null;
        MonoInjection.Container = null;
    }

    [Fact]
    public void ChatSendsWhatIsTypedToThePageServerAndShowsWhatArrives()
    {
        var main = (MainRecording)container.Build<IConnection>();
        var clan = (ClanRecording)container.Build<IClanConnection>();
        ChatContext chat = model.rootContext.Chat;
        bool inserted = false;
        ChatContext.OnItemInsertMsg = t => inserted = t == ChatPageContext.PageType.global;

        chat.Message = "hello all";
        chat.SendMsg();
        Assert.Equal("hello all", Assert.IsType<PostToChat>(Assert.Single(main.Sent)).text);
        Assert.Equal(string.Empty, chat.Message);

        // Blank text sends nothing; the clan page needs a clan.
        chat.Message = "  ";
        chat.SendMsg();
        chat.SelectPage(ChatPageContext.PageType.clan);
        chat.Message = "hi clan";
        chat.SendMsg();
        Assert.Single(main.Sent);
        Assert.Empty(clan.Sent);
        chat.MyClan = new ClanContext();
        chat.SendMsg();
        Assert.Equal("hi clan", Assert.IsType<PostToChatRequest>(Assert.Single(clan.Sent)).text);

        main.Push(new ChatEvent { chatMessage = new ChatMessageItem { profileId = 7, profileName = "Ann", text = "hello all" } });
        Assert.Equal("hello all", Assert.Single(chat.GlobalChatPage.Messages.Items).Text);
        Assert.True(inserted);
        // A mail (action 8110) goes to the inbox, not to the chat.
        main.Push(new ChatEvent { chatMessage = new ChatMessageItem { actionCode = 8110, date = 100, profileId = 7, profileName = "Ann", text = "mail" } });
        Assert.Single(model.rootContext.DefLogWindow.DefLogItemMsgCol.Items);
        Assert.Single(chat.GlobalChatPage.Messages.Items);
        ChatContext.OnItemInsertMsg = null;
    }

    [Fact]
    public void MenuStateStackGoesForwardAndBack()
    {
        menu.SetIsLoaded();

        menu.ChangeState(MainMenuState.Start, true, false);
        menu.ChangeState(MainMenuState.DialogWindow, true, false);
        menu.ChangeState(MainMenuState.DebugWindow, true, true);
        Assert.Equal(MainMenuState.DebugWindow, menu.CurrentState);
        Assert.False(menu.DialogWindow.activeSelf);
        Assert.True(menu.IsStateInStackCall(MainMenuState.DialogWindow));

        menu.Back();
        Assert.Equal(MainMenuState.DialogWindow, menu.CurrentState);
        Assert.True(menu.DialogWindow.activeSelf);
        menu.Back();
        Assert.Equal(MainMenuState.Start, menu.CurrentState);
        Assert.False(menu.DialogWindow.activeSelf);
        // The last entry is never popped.
        menu.Back();
        Assert.Equal(MainMenuState.Start, menu.CurrentState);
    }
}

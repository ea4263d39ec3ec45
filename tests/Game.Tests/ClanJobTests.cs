using System;
using System.Linq;
using generated.com.albevex.clanserver.messages.request;
using generated.com.albevex.clanserver.messages.response;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using Xunit;
using ClanEnterAccount = generated.com.albevex.clanserver.messages.response.EnterAccount;
using EnterAccount = generated.com.albevex.orbix.messages.server.EnterAccount;

// Tops, clans and the inbox on the started host with two more players on the stand-in: the client's state and the stand-in's.
[Collection("Game statics")]
public class ClanJobTests : IDisposable
{
    readonly JobTests job;
    GameServer server;
    EnterAccount a, b;

    public ClanJobTests()
    {
        // Two more players, logged in on the stand-in before the host starts.
        job = new JobTests(s =>
        {
            server = s;
            a = Login(new Login());
            b = Login(new Login());
        });
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static RootContext Root => RootModel.instance.rootContext;

    static T Get<T>() => JobTests.Get<T>();

    EnterAccount Login(Login login) => (EnterAccount)server.MainStub.Handle(login, null)[0];

    StubMain.Player Kept(EnterAccount player) => server.MainStub.players[player.userProfileStructure.profileId];

    // Another player's new clan on the clan server (with its price in gold); returns his clan session.
    string NewClan(EnterAccount player, string name, byte emblem)
    {
        Kept(player).profile.gold = 40000;
        var enter = (ClanEnterAccount)server.Clan.Handle(new LoginCreateRequest { profileId = player.userProfileStructure.profileId, name = player.userProfileStructure.name,
            sessionKey = Kept(player).session, clanName = name, clanEmblem = new[] { emblem }, clanDescription = "" }, null)[0];
        return enter.sessionKey;
    }

    [Fact]
    public void TheClansTopListsTheServersClans()
    {
        NewClan(a, "Alphas", 2);
        NewClan(b, "Betas", 5);
        // The tops window's best clans tab.
        var reply = JobTests.Reply<TopClansResponse>(Root.ClanWindow.OpenBestClansTab);

        var top = Enumerable.Range(0, Root.ClanWindow.TopClans.Count).Select(Root.ClanWindow.TopClans.GetItem).ToList();
        Assert.Equal(server.Clan.List().Select(c => c.name), top.Select(c => c.Name));
        Assert.Equal(new[] { "1 clan_icons/clan_icon_2", "2 clan_icons/clan_icon_5" }, top.Select(c => ((TopClanContext)c).CurrentPlace + " " + c.IconName));
        Assert.False(Get<ITopsDataManager>().IsTopClansDirty);
        // The season's cooldown runs for days: the top is not asked again at once.
        Assert.True(reply.finishSeasonDate - GameServer.Now() > 86400);
    }

    [Fact]
    public void TheLeagueTopShowsThePlayersOfTheLeague()
    {
        // The host's player and a have no cups (league 1); b has the 400 of league 2 at his next login.
        Kept(b).profile.cups = 400;
        Login(new Login { profileId = b.userProfileStructure.profileId, authKey = b.authKey });
        // The tops window opens on its league tab.
        JobTests.Reply<GetTopResponse>(Root.ClanWindow.OpenLeagueTab);

        Assert.Equal("League1", Root.MyLeague.NameKey);
        var top = Enumerable.Range(0, Root.MyLeague.TopPlayers.Count).Select(Root.MyLeague.TopPlayers.GetItem).ToList();
        Assert.Equal(new[] { a.userProfileStructure.profileId, job.Kept.profileId }, top.Select(p => p.Id).OrderBy(id => id));
        Assert.Equal(new[] { job.Kept.profileId }, top.Where(p => p.IsYou).Select(p => p.Id));
    }

    [Fact]
    public void DonatingAUnitToAClanmatesRequestPutsItInHisCastle()
    {
        string session = NewClan(a, "Alphas", 2);
        // a has a clan castle and asks for troops; the host's player, past the tutorial (he has renamed himself), has an army
        // camp and is in a's clan at his next login.
        var castle = Kept(a).profile.planet.sectors[1];
        castle.categoryId = 3; castle.buildingId = 2; castle.buildingLevel = 1;
        server.Clan.Handle(new DonateTroopsChatRequest { text = "need" }, session);
        var camp = job.Kept.planet.sectors[1];
        camp.categoryId = 3; camp.buildingId = 1; camp.buildingLevel = 1;
        server.Clan.Handle(new LoginJoinRequest { profileId = job.Kept.profileId, name = job.Kept.name, sessionKey = job.Player.session, clanId = server.Clan.List()[0].id }, null);
        job.Player.renameAct--;
        job.SecondLogin();
        StartTests.Until(() => Root.Chat.ClanChatPage.Messages.Count > 0);
        var request = Root.Chat.ClanChatPage.Messages.GetItem(0);
        // A warrior trained in the camp; the send-troops button of the request's row in the clan chat opens its popup
        // (BindPopUpInWindow.BindUnits): a row of each unit kind sold, and the request's room.
        var army = (IArmyCampBuilding)Get<IProfiles>().UserPlanet.GetBuilding(BuildingType.ArmyCamp);
        army.AddUnit(1);
        Root.Chat.SelectPage(ChatPageContext.PageType.clan);
        MainMenuController.Instance.ChatSwitcher.OnClick();
        var row = MainMenuController.Instance.ChatSwitcher.ClanScroll.GetComponentsInChildren<ChatMessageInformer>().Single(r => r.Message == request);
        row.GetComponentInChildren<OnClickSendTroops>().OnClick();
        var popup = (PopUpSendTroopsContext)MainMenuController.Instance.GoPopUpSendTroops.GetComponent<BufferNguiItemDataContext>().PublicContext;
        var units = Enumerable.Range(0, popup.Units.Count).Select(popup.Units.GetItem).ToList();
        Assert.Equal(Get<IGameDataManager>().GetAllUnits().Where(u => u.IsSold).Select(u => u.TypeID), units.Select(u => u.unitType));
        Assert.Equal(request.TroopsCapacity - request.TroopsReceived, PopUpUnitContext.unitsReceivedAllow);
        // A tap on a row with no unit sends nothing; a tap on the warrior sends him.
        int sent = 0;
        Get<IConnection>().AddListener(typeof(DonateTroopResponse), cmd => sent++);
        units.First(u => u.LeftCount == 0).SendUnit();
        var reply = JobTests.Reply<DonateTroopResponse>(units.Single(u => u.unitType == 1).SendUnit);

        Assert.Equal(1, sent);
        Assert.Equal(0, reply.serviceResult);
        Assert.Equal(new[] { 10, 1 }, new[] { request.TroopsCapacity, request.TroopsReceived });
        Assert.Empty(army.Units);
        Assert.Equal(new[] { 0, 1 }, Kept(a).profile.planet.donatedUnits);
        Assert.Equal(1, job.Kept.experience);
        Assert.Equal(job.Kept.experience, Get<UserProfileManager>().GetExperience());
        // The request the clan keeps counts the unit: a's next clan login shows it.
        var kept = ((ClanEnterAccount)server.Clan.Handle(new LoginRequest { profileId = a.userProfileStructure.profileId, sessionKey = Kept(a).session }, null)[0]).chat.Last();
        Assert.Contains("\"received\":1", kept.parameters);
        // The popup's close button.
        MainMenuController.Instance.GoPopUpSendTroops.GetComponentInChildren<OnClickHidePopupInWind>().OnClick();
        StartTests.Until(() => !MainMenuController.Instance.GoPopUpSendTroops);
        Assert.False(MainMenuController.Instance.GoPopUpSendTroops);
    }

    [Fact]
    public void AClanmateRankedAndAChatMessagePostedWhileAwayAreShownOnceAtTheNextLogin()
    {
        // a leads a clan of the host's player and b; while the host's player is away, a promotes b to Elder, lowers him
        // and promotes him again, and writes in the global chat.
        string session = NewClan(a, "Alphas", 2);
        foreach (var p in new[] { job.Player, Kept(b) })
            server.Clan.Handle(new LoginJoinRequest { profileId = p.profile.profileId, name = p.profile.name, sessionKey = p.session, clanId = server.Clan.List()[0].id }, null);
        int id = b.userProfileStructure.profileId;
        server.Clan.Handle(new PromoteInRankRequest { profileId = id, targetRank = 3 }, session);
        server.Clan.Handle(new LowerInRankRequest { profileId = id, targetRank = 4 }, session);
        server.Clan.Handle(new PromoteInRankRequest { profileId = id, targetRank = 3 }, session);
        server.MainStub.Handle(new PostToChat { text = "hi" }, Kept(a).session);
        job.SecondLogin();
        StartTests.Until(() => Root.MyClan != null && Root.MyClan.Players.Count == 3);
        // The next replies of both servers: the league top's, and that of a post in the clan chat.
        JobTests.Reply<GetTopResponse>(Root.ClanWindow.OpenLeagueTab);
        Root.Chat.CurrentPage = Root.Chat.ClanChatPage;
        Root.Chat.Message = "back";
        JobTests.Reply<PostToChatResponse>(Root.Chat.SendMsg, Get<IClanConnection>());

        var clanmate = Enumerable.Range(0, Root.MyClan.Players.Count).Select(Root.MyClan.Players.GetItem).Single(x => x.Id == id);
        Assert.Equal(PlayerContext.StatusInClan.Elder, clanmate.PlayerStatusInClan);
        var global = Root.Chat.GlobalChatPage.Messages;
        Assert.Equal(new[] { "hi" }, Enumerable.Range(0, global.Count).Select(i => global.GetItem(i).Text));
    }

    [Fact]
    public void TheLeaderConfirmsAJoinRequestFromTheClanChat()
    {
        // The host's player leads a clan at his next login; b asks to join it (the JoinRequest of ClanContext.SendJoinRequest).
        job.Kept.gold = 40000;
        server.Clan.Handle(new LoginCreateRequest { profileId = job.Kept.profileId, name = job.Kept.name, sessionKey = job.Player.session, clanName = "Zeds", clanEmblem = new byte[] { 3 }, clanDescription = "", type = 2 }, null);
        job.SecondLogin();
        StartTests.Until(() => Root.MyClan != null && Root.MyClan.Players.Count == 1);
        server.MainStub.Handle(new JoinRequest { clanId = Root.MyClan.ClanId, text = "let me in" }, Kept(b).session);
        StartTests.Until(() => Root.Chat.ClanChatPage.Messages.Count > 0);
        var request = Root.Chat.ClanChatPage.Messages.GetItem(0);
        Assert.Equal(new object[] { true, "let me in", b.userProfileStructure.name }, new object[] { request.IsActiveJoinRequest, request.Text, request.PlayerName });
        // The leader's confirm of the request (ClanModel.ConfirmNewMember): the request leaves the chat, the clan reloads with b.
        RootModel.instance.ClanModel.ConfirmNewMember(request.PublisherId, request.PlayerName);
        StartTests.Until(() => Root.MyClan.Players.Count == 2);

        Assert.False(request.IsActiveJoinRequest);
        Assert.DoesNotContain(request, Enumerable.Range(0, Root.Chat.ClanChatPage.Messages.Count).Select(Root.Chat.ClanChatPage.Messages.GetItem));
        Assert.Equal(Root.MyClan.ClanId, Kept(b).profile.clanMember.clanId);
        var chat = ((ClanEnterAccount)server.Clan.Handle(new LoginRequest { profileId = b.userProfileStructure.profileId, sessionKey = Kept(b).session }, null)[0]).chat;
        Assert.Equal(new short[] { 7120 }, chat.Select(m => m.actionCode));
    }

    [Fact]
    public void AnInboxMessageReachesItsRecipientAtHisNextLogin()
    {
        // The friends' top popup's send-mail button on a (OnClickTopFriends), the text typed and sent.
        var mail = new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.SendMail, id = a.userProfileStructure.profileId };
        MonoInjection.Container.Inject(mail);
        mail.OnClick();
        Root.InputBox.Message = "hello";
        Root.InputBox.Send();
        var relogin = new Login { profileId = a.userProfileStructure.profileId, authKey = a.authKey };
        StartTests.Until(() => Login(relogin).inbox.Length > 0);

        var sent = Login(relogin).inbox.Single();
        Assert.Equal(new object[] { "hello", job.Kept.profileId, (short)8110 }, new object[] { sent.text, sent.profileId, sent.actionCode });
        // a's answer reaches the host's player at his next login.
        server.MainStub.Handle(new PostToInbox { toProfileId = job.Kept.profileId, actionCode = 8110, text = "hi" }, Kept(a).session);
        job.SecondLogin();
        var shown = Root.DefLogWindow.DefLogItemMsgCol.GetItem(0);
        Assert.Equal(new object[] { "hi", a.userProfileStructure.profileId, (byte)DefLogItemMsgContext.Status.Mail }, new object[] { shown.Text, shown.Player.Id, shown.MsgType });
    }
}

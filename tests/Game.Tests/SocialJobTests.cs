using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using src.Interfaces;
using Xunit;

// Social jobs of the started host (clan, chat, tops), run as JobTests runs them: the client's state and the stand-in's.
[Collection("Game statics")]
public class SocialJobTests : IDisposable
{
    readonly JobTests job;
    GameServer server;

    public SocialJobTests()
    {
        job = new JobTests(s => server = s);
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static RootContext Root => RootModel.instance.rootContext;

    // A town hall at level 3 and the gold of a clan castle and of all but 1000 of a clan, as the stand-in keeps them, at the
    // next login; the shop's castle card bought; then the create form filled in, its create button and the buy window's
    // button, which buys the missing gold for gems (CreateClanAction then takes the gold).
    void CreateClan()
    {
        job.Kept.planet.sectors[0].buildingLevel = 3;
        job.Kept.gold = 49000;
        job.SecondLogin();
        JobTests.Get<ISectorUIManager>().TryBuildItem(new ShopItemContext { Data = JobTests.Get<IGameDataManager>().GetBuildingData<BuildingData>(BuildingType.ClanCastle.BuildingTypeId, 1) });
        JobTests.Reply<CreateBuildingResponse>(JobTests.Get<IProfiles>().UserPlanet.TryBuyBuilding);
        StartTests.Until(() => Root.Player.HaveClanBuilding);
        var form = Root.ClanWindow.CreateForm;
        form.Name = "Zeds";
        form.Description = "d";
        form.Icon = "clan_icons/clan_icon_3";
        form.Create();
        Root.BuyResourceWindow.OnClick();
        StartTests.Until(() => Root.MyClan != null && Root.MyClan.ClanId > 0);
    }

    static string[] Texts(ChatPageContext page) => Enumerable.Range(0, page.Messages.Count).Select(i => page.Messages.GetItem(i).Text).ToArray();

    [Fact]
    public void CreatingAClanLogsIntoTheClanServerAsItsLeader()
    {
        CreateClan();

        Assert.Equal("Zeds", Root.MyClan.Name);
        Assert.Equal("clan_icons/clan_icon_3", Root.MyClan.IconName);
        Assert.Equal(Root.MyClan.ClanId, Root.Player.ClanId);
        Assert.Equal(new[] { 0, 0 }, new[] { job.Kept.gold, JobTests.Get<UserProfileManager>().GetStored().ToServerArray()[0] });
        Assert.Equal(job.Kept.gem, JobTests.Get<IProfiles>().UserProfile.Gems);
        Assert.Same(Root.MyClan, Root.ClanWindow.SelectedClan);
        var kept = job.Kept.clanMember;
        Assert.Equal(new object[] { Root.MyClan.ClanId, "Zeds", (short)1, (byte)3 }, new object[] { kept.clanId, kept.clanName, kept.rank, kept.clanEmblem.Single() });
    }

    // The page picked, each text typed, Enter (ChatSwitcher), until the clan server sends it back.
    static void PostToClan(params string[] texts)
    {
        var chat = Root.Chat;
        chat.CurrentPage = chat.ClanChatPage;
        foreach (var text in texts)
        {
            int count = chat.ClanChatPage.Messages.Count;
            chat.Message = text;
            chat.SendMsg();
            StartTests.Until(() => chat.ClanChatPage.Messages.Count > count);
            Assert.Equal("", chat.Message);
        }
    }

    static void PostToGlobal(params string[] texts)
    {
        var chat = Root.Chat;
        chat.CurrentPage = chat.GlobalChatPage;
        foreach (var text in texts)
        {
            chat.Message = text;
            Assert.Equal(text, JobTests.Reply<ChatEvent>(chat.SendMsg).chatMessage.text);
            Assert.Equal("", chat.Message);
        }
    }

    [Fact]
    public void ClanChatMessagesKeepTheirOrderAcrossASecondLogin()
    {
        CreateClan();
        PostToClan("one", "two");
        job.SecondLogin();
        StartTests.Until(() => Root.Chat.ClanChatPage.Messages.Count == 2);
        PostToClan("three");

        // Oldest first: ChatScroll shows the last one as the newest.
        Assert.Equal(new[] { "one", "two", "three" }, Texts(Root.Chat.ClanChatPage));
        Assert.Equal(job.Kept.name, Root.Chat.ClanChatPage.Messages.GetItem(2).PlayerName);
    }

    [Fact]
    public void GlobalChatMessagesKeepTheirOrderAcrossASecondLogin()
    {
        PostToGlobal("one", "two");
        // An empty text is not sent, nor a text on the clan page of a player with no clan.
        Root.Chat.Message = " ";
        Root.Chat.SendMsg();
        Root.Chat.SelectPage(ChatPageContext.PageType.clan);
        Root.Chat.Message = "hi clan";
        Root.Chat.SendMsg();
        Assert.Equal(0, Root.Chat.ClanChatPage.Messages.Count);
        job.SecondLogin();
        PostToGlobal("three");

        Assert.Equal(new[] { "one", "two", "three" }, Texts(Root.Chat.GlobalChatPage));
        Assert.Equal(job.Kept.name, Root.Chat.GlobalChatPage.Messages.GetItem(2).PlayerName);
        // What the stand-in keeps, newest first as a login hands it over.
        var enter = (EnterAccount)server.MainStub.Handle(new Login(), null)[0];
        Assert.Equal(new[] { "three", "two", "one" }, enter.chat.Select(m => m.text));
    }
}

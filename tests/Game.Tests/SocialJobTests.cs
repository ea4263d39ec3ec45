using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using Xunit;

// Social jobs of the started host (clan, chat, tops), run as JobTests runs them: the client's state and the stand-in's.
[Collection("Game statics")]
public class SocialJobTests : IDisposable
{
    readonly JobTests job = new JobTests();

    public void Dispose()
    {
        job.Dispose();
    }

    static RootContext Root => RootModel.instance.rootContext;

    // The create form filled in; its create runs CreateClanAction's gold check (40000, more than a new player has), then this step.
    static void CreateClan()
    {
        Root.Player.HaveClanBuilding = true;
        var form = Root.ClanWindow.CreateForm;
        form.Name = "Zeds";
        form.Description = "d";
        form.Icon = "clan_icons/clan_icon_3";
        form.CreateClanInModel();
        StartTests.Until(() => Root.MyClan != null && Root.MyClan.ClanId > 0);
    }

    [Fact]
    public void CreatingAClanLogsIntoTheClanServerAsItsLeader()
    {
        CreateClan();

        Assert.Equal("Zeds", Root.MyClan.Name);
        Assert.Equal(Root.MyClan.ClanId, Root.Player.ClanId);
        Assert.Same(Root.MyClan, Root.ClanWindow.SelectedClan);
        var kept = job.Kept.clanMember;
        Assert.Equal(new object[] { Root.MyClan.ClanId, "Zeds", (short)1, (byte)3 }, new object[] { kept.clanId, kept.clanName, kept.rank, kept.clanEmblem.Single() });
    }

    [Fact]
    public void PostingToTheClanChatShowsTheMessageTheClanServerSendsBack()
    {
        CreateClan();
        var chat = Root.Chat;
        // The clan page picked, the text typed, Enter (ChatSwitcher).
        chat.CurrentPage = chat.ClanChatPage;
        chat.Message = "hi all";
        chat.SendMsg();
        StartTests.Until(() => chat.ClanChatPage.Messages.Count > 0);

        Assert.Equal("", chat.Message);
        var shown = chat.ClanChatPage.Messages.GetItem(0);
        Assert.Equal(new[] { "hi all", job.Kept.name }, new[] { shown.Text, shown.PlayerName });
    }

    [Fact]
    public void PostingToTheGlobalChatShowsTheMessageTheServerSendsBack()
    {
        var chat = Root.Chat;
        // The global page picked, the text typed, Enter (ChatSwitcher).
        chat.CurrentPage = chat.GlobalChatPage;
        chat.Message = "hello";
        var sent = JobTests.Reply<ChatEvent>(chat.SendMsg);

        Assert.Equal("", chat.Message);
        Assert.Equal("hello", sent.chatMessage.text);
        var shown = chat.GlobalChatPage.Messages.GetItem(0);
        Assert.Equal(new[] { "hello", job.Kept.name }, new[] { shown.Text, shown.PlayerName });
    }

    [Fact]
    public void TheTopOfPlayersShowsTheServersRating()
    {
        // The clan window's top-players page asks for it (a new player has no league, so the league page loads none).
        JobTests.Get<ITopsDataManager>().GetTopPlayers();
        StartTests.Until(() => Root.ClanWindow.TopPlayers.Count > 0);

        var row = Root.ClanWindow.TopPlayers.GetItem(0);
        Assert.Equal(new object[] { 1, job.Kept.profileId, job.Kept.name }, new object[] { row.CurrentPlace, row.Id, row.PlayerName });
        Assert.False(JobTests.Get<ITopsDataManager>().IsTopPlayersDirty);
    }
}

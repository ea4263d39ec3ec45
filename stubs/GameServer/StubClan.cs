// Stand-in for the game's clan server (part of stubs/GameServer): keeps the clans, their members, chat and news in
// memory; a clan login is accepted for a player logged in on the main stand-in with that session key. Events
// (ChatMessageEvent) wait in each member's queue and go out with that member's next reply.
using System;
using System.Collections.Generic;
using System.Linq;
using Albevex.Serialization;
using generated.com.albevex.clanserver.messages.events;
using generated.com.albevex.clanserver.messages.request;
using generated.com.albevex.clanserver.messages.response;
using generated.com.albevex.clanserver.messages.structures;

class StubClan
{
    class Clan
    {
        public ClanTO to;
        public readonly List<ClanMemberTO> members = new List<ClanMemberTO>();
        public readonly List<ChatMessageTO> chat = new List<ChatMessageTO>();
        public readonly List<NewsTO> news = new List<NewsTO>();
    }

    const short OK = 0, ERR_LOGIN = 1, ERR_NO_CLAN = 2, ERR_NO_MEMBER = 3;
    const short LEADER = 1, MEMBER = 4;

    readonly StubMain main;
    readonly Dictionary<int, Clan> clans = new Dictionary<int, Clan>();
    readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
    readonly Dictionary<int, List<BasicCommand>> events = new Dictionary<int, List<BasicCommand>>();
    int nextClanId = 1;

    public StubClan(StubMain main)
    {
        this.main = main;
        main.Clans = this;
    }

    internal ClanTO[] List()
    {
        return clans.Values.Select(Snapshot).ToArray();
    }

    public List<BasicCommand> Handle(BasicCommand cmd, string sid)
    {
        var replies = new List<BasicCommand>();
        int profileId;
        if (cmd is LoginRequest || cmd is LoginCreateRequest || cmd is LoginJoinRequest)
        {
            replies.Add(Login(cmd));
            return replies;
        }
        if (sid == null || !sessions.TryGetValue(sid, out profileId)) return null;
        Clan clan = ClanOf(profileId);
        if (clan == null)
        {
            replies.Add(StubMain.Reply(cmd, ERR_NO_CLAN));
            return replies;
        }
        var me = clan.members.First(x => x.profileId == profileId);
        var reply = Request(cmd, clan, me);
        if (reply != null) replies.Add(reply);
        List<BasicCommand> queued;
        if (events.TryGetValue(profileId, out queued))
        {
            replies.AddRange(queued);
            queued.Clear();
        }
        return replies;
    }

    BasicCommand Login(BasicCommand cmd)
    {
        var m = (LoginRequest)Convert(cmd);
        var player = main.BySession(m.sessionKey);
        if (player == null || player.profile.profileId != m.profileId) return new LoginErrorResponse { serviceResult = ERR_LOGIN };
        Clan clan;
        var create = cmd as LoginCreateRequest;
        var join = cmd as LoginJoinRequest;
        if (create != null)
        {
            Leave(m.profileId);
            clan = new Clan { to = new ClanTO { id = nextClanId++, name = create.clanName, emblem = create.clanEmblem, description = create.clanDescription, joinRating = create.joinRating, type = create.type, level = 1, createDate = GameServer.Now() } };
            clans[clan.to.id] = clan;
            AddMember(clan, m, LEADER);
        }
        else if (join != null)
        {
            if (!clans.TryGetValue(join.clanId, out clan)) return new LoginErrorResponse { serviceResult = ERR_NO_CLAN };
            Leave(m.profileId);
            AddMember(clan, m, MEMBER);
        }
        else
        {
            clan = ClanOf(m.profileId);
            if (clan == null) return new LoginErrorResponse { serviceResult = ERR_NO_CLAN };
        }
        var session = Guid.NewGuid().ToString("N");
        sessions[session] = m.profileId;
        return new EnterAccount { serviceResult = OK, sessionKey = session, clan = Snapshot(clan), chat = clan.chat.ToArray(), newsBoard = clan.news.ToArray() };
    }

    /// <summary>The common login fields of the three login requests.</summary>
    static BasicCommand Convert(BasicCommand cmd)
    {
        var c = cmd as LoginCreateRequest;
        if (c != null) return new LoginRequest { protocolVersion = c.protocolVersion, socialId = c.socialId, profileId = c.profileId, socialProfileId = c.socialProfileId, name = c.name, sessionKey = c.sessionKey };
        var j = cmd as LoginJoinRequest;
        if (j != null) return new LoginRequest { protocolVersion = j.protocolVersion, socialId = j.socialId, profileId = j.profileId, socialProfileId = j.socialProfileId, name = j.name, sessionKey = j.sessionKey };
        return cmd;
    }

    BasicCommand Request(BasicCommand cmd, Clan clan, ClanMemberTO me)
    {
        var post = cmd as PostToChatRequest;
        if (post != null)
        {
            Chat(clan, me, 0, post.text);
            return new PostToChatResponse { serviceResult = OK };
        }
        var donate = cmd as DonateTroopsChatRequest;
        if (donate != null) Chat(clan, me, 1, donate.text);
        var news = cmd as PostNewsRequest;
        if (news != null) clan.news.Add(new NewsTO { logDate = GameServer.Now(), publisherProfileId = me.profileId, publisherName = me.name, text = news.text });
        if (cmd is QuitClanRequest) Leave(me.profileId);
        var expel = cmd as ExpelFromClanRequest;
        if (expel != null)
        {
            if (Member(clan, expel.profileId) == null) return StubMain.Reply(cmd, ERR_NO_MEMBER);
            Leave(expel.profileId);
            return new ExpelFromClanResponse { serviceResult = OK, socialId = expel.socialId, profileId = expel.profileId };
        }
        var promote = cmd as PromoteInRankRequest;
        if (promote != null) return Rank(clan, promote.socialId, promote.profileId, promote.targetRank, new PromoteInRankResponse());
        var lower = cmd as LowerInRankRequest;
        if (lower != null) return Rank(clan, lower.socialId, lower.profileId, lower.targetRank, new LowerInRankResponse());
        var info = cmd as ChangeClanInfoRequest;
        if (info != null)
        {
            clan.to.description = info.description; clan.to.emblem = info.emblem; clan.to.type = info.type; clan.to.joinRating = info.joinRating;
        }
        var expand = cmd as ExpandClanRequest;
        if (expand != null)
        {
            clan.to.level = expand.level;
            return new ExpandClanResponse { serviceResult = OK, level = clan.to.level };
        }
        var confirm = cmd as ConfirmJoinRequest;
        if (confirm != null && confirm.accept && Member(clan, confirm.profileId) == null)
        {
            Leave(confirm.profileId);
            AddMember(clan, new LoginRequest { profileId = confirm.profileId, name = confirm.profileName, socialProfileId = confirm.socialProfileId }, MEMBER);
        }
        var rating = cmd as UpdateRatingRequest;
        if (rating != null && Member(clan, rating.profileId) != null) Member(clan, rating.profileId).rating = rating.rating;
        var reply = StubMain.Reply(cmd, OK);
        if (cmd is ClanSummaryRequest) GameServer.Set(reply, "clan", Snapshot(clan));
        if (cmd is ListClansRequest) GameServer.Set(reply, "clans", List());
        var top = reply as TopClansResponse;
        if (top != null)
        {
            top.clans = List().OrderByDescending(x => x.rating).ToArray();
            top.position = Array.FindIndex(top.clans, x => x.id == clan.to.id) + 1;
        }
        return reply;
    }

    BasicCommand Rank(Clan clan, short socialId, int profileId, short rank, BasicCommand reply)
    {
        var member = Member(clan, profileId);
        if (member == null)
        {
            GameServer.Set(reply, "serviceResult", ERR_NO_MEMBER);
            return reply;
        }
        member.rank = rank;
        GameServer.Set(reply, "socialId", socialId);
        GameServer.Set(reply, "profileId", profileId);
        GameServer.Set(reply, "rank", rank);
        return reply;
    }

    void Chat(Clan clan, ClanMemberTO me, short actionCode, string text)
    {
        var msg = new ChatMessageTO { actionCode = actionCode, logDate = GameServer.Now(), publisherProfileId = me.profileId, publisherName = me.name, parameters = text, leagueRank = me.leagueRank };
        clan.chat.Add(msg);
        foreach (var member in clan.members)
        {
            if (!events.ContainsKey(member.profileId)) events[member.profileId] = new List<BasicCommand>();
            events[member.profileId].Add(new ChatMessageEvent { message = msg });
        }
    }

    void AddMember(Clan clan, BasicCommand login, short rank)
    {
        var m = (LoginRequest)login;
        clan.members.Add(new ClanMemberTO { socialId = m.socialId, profileId = m.profileId, socialProfileId = m.socialProfileId, clanId = clan.to.id, rank = rank, name = m.name, online = true });
        StubMain.Player p;
        if (main.players.TryGetValue(m.profileId, out p))
        {
            p.profile.clanMember.clanId = clan.to.id;
            p.profile.clanMember.clanName = clan.to.name;
            p.profile.clanMember.clanEmblem = clan.to.emblem;
            p.profile.clanMember.rank = rank;
        }
    }

    void Leave(int profileId)
    {
        var clan = ClanOf(profileId);
        if (clan == null) return;
        clan.members.RemoveAll(x => x.profileId == profileId);
        if (clan.members.Count == 0) clans.Remove(clan.to.id);
        StubMain.Player p;
        if (main.players.TryGetValue(profileId, out p))
        {
            p.profile.clanMember.clanId = 0;
            p.profile.clanMember.clanName = null;
            p.profile.clanMember.rank = 0;
        }
    }

    Clan ClanOf(int profileId)
    {
        return clans.Values.FirstOrDefault(c => Member(c, profileId) != null);
    }

    static ClanMemberTO Member(Clan clan, int profileId)
    {
        return clan.members.FirstOrDefault(x => x.profileId == profileId);
    }

    static ClanTO Snapshot(Clan clan)
    {
        clan.to.size = clan.members.Count;
        clan.to.rating = clan.members.Sum(x => x.rating);
        clan.to.members = clan.members.ToArray();
        return clan.to;
    }
}

// Stand-in for the game's clan server (part of stubs/GameServer): keeps the clans, their members, chat and news in
// memory; a clan login is accepted for a player logged in on the main stand-in with that session key. Events
// (ChatMessageEvent) wait in each member's queue and go out with that member's next reply after his clan login.
using System;
using System.Collections.Generic;
using System.Linq;
using Albevex.Serialization;
using generated.com.albevex.clanserver.messages.events;
using generated.com.albevex.clanserver.messages.request;
using generated.com.albevex.clanserver.messages.response;
using generated.com.albevex.clanserver.messages.structures;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.messages.structures;
using LitJson;
using UnityEngine;

class StubClan
{
    class Clan
    {
        public ClanTO to;
        public readonly List<ClanMemberTO> members = new List<ClanMemberTO>();
        public readonly List<ChatMessageTO> chat = new List<ChatMessageTO>();
        public readonly List<NewsTO> news = new List<NewsTO>();
    }

    const short OK = 0, ERR_LOGIN = 1, ERR_NO_CLAN = 2, ERR_NO_MEMBER = 3, ERR_ACCESS_DENIED = 102, ERR_NOT_ENOUGH_MONEY = 105, ERR_REQUIREMENTS_FAILURE = 106;
    const short LEADER = 1, MEMBER = 4;

    // A troop request's parameters, as the client reads them (ConvertServerType.ConvertClanChatMessageTO).
    class Troops
    {
        public string text;
        public int capacity, received;
        public List<int> troops = new List<int>();
    }

    readonly StubMain main;
    readonly Dictionary<int, Clan> clans = new Dictionary<int, Clan>();
    readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
    readonly Dictionary<int, List<BasicCommand>> events = new Dictionary<int, List<BasicCommand>>();
    // Each member's last troop request (server time).
    readonly Dictionary<int, int> troopsRequestTimes = new Dictionary<int, int>();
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
            // The clan's price, as the client takes it (CreateClanAction).
            int price = (int)main.Common("ClanCreatePriceGold");
            if (player.profile.gold < price) return new LoginErrorResponse { serviceResult = ERR_NOT_ENOUGH_MONEY };
            player.profile.gold -= price;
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
        // The login's answer holds the clan as the events waiting for him left it.
        events.Remove(m.profileId);
        return new EnterAccount { serviceResult = OK, sessionKey = session, clan = Snapshot(clan), chat = clan.chat.ToArray(), newsBoard = clan.news.ToArray(), troopsRequestTime = RequestTime(m.profileId) };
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
        if (donate != null)
        {
            // From a built castle, once its cooldown is over; a member's new request takes the place of his last.
            var player = main.players[me.profileId];
            if (main.CastleCapacity(player) == 0) return StubMain.Reply(cmd, ERR_REQUIREMENTS_FAILURE);
            if (GameServer.Now() - RequestTime(me.profileId) < TroopsCooldown()) return StubMain.Reply(cmd, ERR_ACCESS_DENIED);
            troopsRequestTimes[me.profileId] = GameServer.Now();
            clan.chat.RemoveAll(x => x.actionCode == (short)ActionCodeType.DONATE_TROOPS_CHAT_REQUEST && x.publisherProfileId == me.profileId);
            Chat(clan, me, ActionCodeType.DONATE_TROOPS_CHAT_REQUEST, JsonMapper.ToJson(new Troops { text = donate.text ?? "", capacity = main.CastleCapacity(player) }));
        }
        var boost = cmd as BoostDonateTroopsChatRequest;
        if (boost != null)
        {
            // The rest of the cooldown for gems, priced as the castle prices it (ClanCastleBuillding.GetRequestTroopsNowPriceGem).
            var player = main.players[me.profileId];
            float elapsed = GameServer.Now() - RequestTime(me.profileId);
            if (elapsed >= TroopsCooldown()) return new BoostDonateTroopsChatResponse { serviceResult = ERR_ACCESS_DENIED };
            int cost = (int)Mathf.Ceil(Mathf.Lerp((int)main.Common("ClanTroopsRequestCooldownGems"), 1, elapsed / TroopsCooldown()));
            if (player.profile.gem < cost) return new BoostDonateTroopsChatResponse { serviceResult = ERR_NOT_ENOUGH_MONEY };
            player.profile.gem -= cost;
            troopsRequestTimes[me.profileId] = 0;
            return new BoostDonateTroopsChatResponse { serviceResult = OK, cost = cost };
        }
        var news = cmd as PostNewsRequest;
        if (news != null)
        {
            // On the news board, and to the members' inbox now (the history leaves it out: the board carries it).
            clan.news.Add(new NewsTO { logDate = GameServer.Now(), publisherProfileId = me.profileId, publisherName = me.name, text = news.text });
            Send(clan, new ChatMessageTO { actionCode = (short)ActionCodeType.POST_MAIL, logDate = GameServer.Now(), publisherProfileId = me.profileId, publisherName = me.name, parameters = news.text });
        }
        if (cmd is QuitClanRequest)
        {
            Leave(me.profileId);
            Chat(clan, me, ActionCodeType.QUIT_CLAN, null);
        }
        var expel = cmd as ExpelFromClanRequest;
        if (expel != null)
        {
            var member = Member(clan, expel.profileId);
            if (member == null) return StubMain.Reply(cmd, ERR_NO_MEMBER);
            Chat(clan, me, ActionCodeType.KICK_OUT, null, member);
            Leave(expel.profileId);
            return new ExpelFromClanResponse { serviceResult = OK, socialId = expel.socialId, profileId = expel.profileId };
        }
        var promote = cmd as PromoteInRankRequest;
        if (promote != null) return Rank(clan, me, ActionCodeType.PROMOTED_IN_RANK, promote.socialId, promote.profileId, promote.targetRank, new PromoteInRankResponse());
        var lower = cmd as LowerInRankRequest;
        if (lower != null) return Rank(clan, me, ActionCodeType.LOWER_IN_RANK, lower.socialId, lower.profileId, lower.targetRank, new LowerInRankResponse());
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
        if (confirm != null)
        {
            // The request leaves the chat; an accepted player joins; the members are told either way.
            clan.chat.RemoveAll(x => x.actionCode == (short)ActionCodeType.JOIN_REQUEST && x.publisherProfileId == confirm.profileId);
            if (confirm.accept && Member(clan, confirm.profileId) == null)
            {
                Leave(confirm.profileId);
                AddMember(clan, new LoginRequest { profileId = confirm.profileId, name = confirm.profileName, socialProfileId = confirm.socialProfileId }, MEMBER);
            }
            Chat(clan, me, confirm.accept ? ActionCodeType.ACCEPT_JOIN_REQUEST : ActionCodeType.DECLINE_JOIN_REQUEST, null, new ClanMemberTO { profileId = confirm.profileId, name = confirm.profileName });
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
            top.oldPlaces = new int[top.clans.Length];
            top.finishSeasonDate = main.seasonEnd;
        }
        return reply;
    }

    BasicCommand Rank(Clan clan, ClanMemberTO me, ActionCodeType actionCode, short socialId, int profileId, short rank, BasicCommand reply)
    {
        var member = Member(clan, profileId);
        if (member == null)
        {
            GameServer.Set(reply, "serviceResult", ERR_NO_MEMBER);
            return reply;
        }
        member.rank = rank;
        Chat(clan, me, actionCode, null, member);
        GameServer.Set(reply, "socialId", socialId);
        GameServer.Set(reply, "profileId", profileId);
        GameServer.Set(reply, "rank", rank);
        return reply;
    }

    /// <summary>A message in the clan's chat, sent to the members; member is whom a join, rank or expel concerns.</summary>
    void Chat(Clan clan, ClanMemberTO me, ActionCodeType actionCode, string text, ClanMemberTO member = null)
    {
        var msg = new ChatMessageTO { actionCode = (short)actionCode, logDate = GameServer.Now(), publisherProfileId = me.profileId, publisherName = me.name, parameters = text, leagueRank = me.leagueRank };
        if (member != null)
        {
            msg.memberProfileId = member.profileId;
            msg.memberName = member.name;
        }
        clan.chat.Add(msg);
        Send(clan, msg);
    }

    void Send(Clan clan, ChatMessageTO msg)
    {
        foreach (var member in clan.members)
        {
            if (!events.ContainsKey(member.profileId)) events[member.profileId] = new List<BasicCommand>();
            events[member.profileId].Add(new ChatMessageEvent { message = msg });
        }
    }

    /// <summary>A join request (JoinRequest on the main server) in the clan's chat, for its leaders to confirm.</summary>
    internal void JoinRequest(StubMain.Player p, int clanId, string text)
    {
        Clan clan;
        if (!clans.TryGetValue(clanId, out clan) || Member(clan, p.profile.profileId) != null) return;
        var asking = new ClanMemberTO { profileId = p.profile.profileId, name = p.profile.name, leagueRank = p.profile.leagueRank };
        Chat(clan, asking, ActionCodeType.JOIN_REQUEST, text, asking);
    }

    /// <summary>A unit donated (DonateTroopRequest on the main server) to a clanmate's open troop request: it goes to his castle,
    /// the request counts it and the members see the count (7123); the donor gets the unit's donation reward in experience.</summary>
    internal BasicCommand Donate(StubMain.Player donor, int memberId, int unitTypeId)
    {
        var clan = ClanOf(donor.profile.profileId);
        var request = clan == null || memberId == donor.profile.profileId ? null : clan.chat.LastOrDefault(x => x.actionCode == (short)ActionCodeType.DONATE_TROOPS_CHAT_REQUEST && x.publisherProfileId == memberId);
        var troops = request == null ? null : JsonMapper.ToObject<Troops>(request.parameters);
        var unit = main.Unit(donor, unitTypeId);
        if (troops == null || unit == null || troops.received + unit.BarracksSpace > troops.capacity || troops.troops.Count >= (int)main.Common("ChatTroopsDonateLimit"))
            return new DonateTroopResponse { serviceResult = ERR_ACCESS_DENIED, award = new GenericAwardStructure() };
        troops.received += unit.BarracksSpace;
        troops.troops.Add(unitTypeId);
        request.parameters = JsonMapper.ToJson(troops);
        var castle = main.players[memberId].profile.planet;
        if (castle.donatedUnits == null || castle.donatedUnits.Length <= unitTypeId) Array.Resize(ref castle.donatedUnits, unitTypeId + 1);
        castle.donatedUnits[unitTypeId]++;
        donor.profile.experience += unit.ClanDonateReward;
        Send(clan, new ChatMessageTO { actionCode = (short)ActionCodeType.DONATE_TROOPS_REQUEST, logDate = GameServer.Now(), publisherProfileId = memberId, publisherName = request.publisherName, parameters = request.parameters });
        return new DonateTroopResponse { serviceResult = OK, award = new GenericAwardStructure { count = unit.ClanDonateReward } };
    }

    /// <summary>The troop request's cooldown in seconds, as the castle counts it (ClanCastleBuillding).</summary>
    float TroopsCooldown()
    {
        return main.Common("ClanTroopsRequestCooldownM") * 60;
    }

    int RequestTime(int profileId)
    {
        int time;
        return troopsRequestTimes.TryGetValue(profileId, out time) ? time : 0;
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

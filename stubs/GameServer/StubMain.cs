// Stand-in for the game's main server (part of stubs/GameServer): keeps each player's profile and planet in memory and
// answers every client command from that state. Building costs, times, production, storage, shields, teleports, loot
// rates, gem prices, obstacles, islands and the core come from the game data file (src/Resources/GameData.json) through
// the client's own data classes (GameDataManager) and ResourceHelper. A new player gets the buildings that cost nothing
// there and a finished gold storage (with the town hall, the two buildings the tutorial's first step asks for), and one
// obstacle of each ObstacleData row on the free sectors beside the camp, which the town hall's second level reaches.
// A global chat post goes out as a ChatEvent with the next reply of each logged-in player. A visitor sees what the
// visited planet's upgrades need of help and may help them; each attack's defender, attacker and result are kept for its
// replay and the defender's revenge. A player's league follows his cups. Missions: StubMain.Missions.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Albevex.Serialization;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using generated.com.albevex.payment.messages;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.utils;

partial class StubMain
{
    internal partial class Player
    {
        public UserProfileStructure profile;
        public string authKey;
        public string session;
        public int renameAct = Settings.COUNT_START_RENAME;
        // The language the client last sent (LanguageType), at login and with SetLang.
        public short lang;
        public int helpEnergy = HELP_ENERGY;
        // Events (ChatEvent) waiting to go out with this player's next reply after his login.
        public readonly List<BasicCommand> events = new List<BasicCommand>();
        // The crash logs the client's DebugService sent.
        public readonly List<string> crashLogs = new List<string>();
    }

    // The buildings whose first level costs nothing, by unique id (category and type order); the number of weapon ids.
    readonly List<int> freeBuildings;
    readonly int weaponCount;
    readonly GameDataManager data = new GameDataManager();
    readonly ResourceHelper prices = new ResourceHelper();
    const int HELP_ENERGY = 5, HELP_SECONDS = 300;
    readonly HashSet<Worker> helped = new HashSet<Worker>();
    readonly Dictionary<long, RequestBattleInfoResponse> replays = new Dictionary<long, RequestBattleInfoResponse>();
    // The battles waiting for their result: defender, win and defeat cups.
    readonly Dictionary<long, Tuple<Player, Player, int, int>> battles = new Dictionary<long, Tuple<Player, Player, int, int>>();
    // Each attack's defender and attacker: whether the defender has taken his revenge since.
    readonly Dictionary<Tuple<Player, Player>, bool> revenged = new Dictionary<Tuple<Player, Player>, bool>();
    // The cups a battle gives its winner and takes from its loser (a duel too).
    internal const int WIN_CUPS = 10, DEFEAT_CUPS = 5;
    const short OK = 0, ERR_SECTOR = 1, ERR_BUSY = 2, ERR_NO_BUILDING = 3, ERR_RESOURCES = 4, ERR_ARGUMENT = 5, NO_ENEMY = 34, SHIELDED = 42, REVENGED = 43;

    internal readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
    readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
    readonly Dictionary<Type, Func<Player, BasicCommand, BasicCommand>> handlers = new Dictionary<Type, Func<Player, BasicCommand, BasicCommand>>();
    readonly List<ChatMessageItem> chat = new List<ChatMessageItem>();
    readonly Random random = new Random();
    int nextProfileId = 1;
    long nextBattleId = 1;

    static readonly HashSet<string> noReply = new HashSet<string> { "PostToChat", "JoinRequest", "RegisterForNotify", "SocialDisconnect", "PostToInbox", "DesyncLog", "CrashLog" };

    static readonly Dictionary<string, string> replyNames = new Dictionary<string, string>
    {
        { "Ping", "Pong" }, { "RequestBattlePVE", "RequestBattlePVPResponse" }, { "RequestBattlePVPById", "RequestBattlePVPResponse" },
        { "AttackResultPVE", "AttackResultPVPResponse" },
        { "ClanSummaryRequest_Twin", "ClanSummaryResponse" }, { "TopClansRequest_Twin", "TopClansResponse" }, { "ListClansRequest_Twin", "ListClansResponse" },
        { "GoogleVerifyInappPurchase", "VerifyPaymentResult" }, { "AppleVerifyReceipt", "VerifyPaymentResult" }
    };

    public StubMain(string dataFile)
    {
        // The client's data tables, filled from the same file in a provider of the stand-in's own.
        var holder = new UnityEngine.GameObject("GameServer data");
        holder.AddComponent<DataProvider>();
        var provider = DataProvider.LoadFrom(File.ReadAllText(dataFile));
        data.Initialize();
        freeBuildings = provider.ResourceBuildingData.Cast<BuildingData>().Concat(provider.DefenseBuildingData).Concat(provider.ArmyBuildingData).Concat(provider.ResearcherBuildingData)
            .Where(b => b.Level == 1 && data.GetBuildingCost(b).Count == 0).Select(b => b.GetUniqueId()).OrderBy(id => id).ToList();
        // The client reads a weapon's level by its id, so a new planet carries one level per weapon id.
        weaponCount = provider.WeaponData.Max(w => w.TypeID) + 1;
        UnityEngine.Object.DestroyImmediate(holder);
        prices.GameDataManager = data;
        S<CreateBuilding>((p, m) =>
        {
            var s = Find(p, m.layer, m.sectorId);
            var row = Data(m.categoryId, m.buildingId, 1);
            if (s == null) return ERR_SECTOR;
            if (s.buildingId != -1 || Busy(p)) return ERR_BUSY;
            if (row == null) return ERR_NO_BUILDING;
            if (!Pay(p, data.GetBuildingCost(row).ToServerArray())) return ERR_RESOURCES;
            // Built as the client shows it: level 0 under construction until the build time has passed.
            s.buildingId = m.buildingId; s.categoryId = m.categoryId; s.buildingLevel = 0;
            p.profile.planet.workers = Add(p.profile.planet.workers, new Worker { layer = m.layer, sectorId = m.sectorId, finishTime = GameServer.Now() + row.BuildTime });
            return OK;
        });
        S<UpgradeBuilding>((p, m) =>
        {
            var s = Find(p, m.layer, m.sectorId);
            if (s == null || s.buildingId == -1) return ERR_NO_BUILDING;
            if (Busy(p)) return ERR_BUSY;
            var next = Data(s.categoryId, s.buildingId, s.buildingLevel + 1);
            if (next == null) return ERR_ARGUMENT;
            if (!Pay(p, data.GetBuildingCost(next).ToServerArray())) return ERR_RESOURCES;
            p.profile.planet.workers = Add(p.profile.planet.workers, new Worker { layer = m.layer, sectorId = m.sectorId, finishTime = GameServer.Now() + next.BuildTime });
            return OK;
        });
        S<CancelUpgradeBuilding>((p, m) =>
        {
            var s = Find(p, m.layer, m.sectorId);
            if (s == null || !RemoveWorker(p, m.layer, m.sectorId)) return ERR_NO_BUILDING;
            var next = Data(s.categoryId, s.buildingId, s.buildingLevel + 1);
            if (next != null) Refund(p, data.GetBuildingCost(next).ToServerArray());
            // A cancelled construction leaves the sector empty, as the client shows it.
            if (s.buildingLevel == 0) { s.buildingId = -1; s.categoryId = 0; }
            return OK;
        });
        S<BoostUpgrade>((p, m) => Boost(p, m.layer, m.sectorId));
        R<CollectResources>((p, m) =>
        {
            var r = new CollectResourcesResponse { resources = new int[7] };
            var s = Find(p, m.layer, m.sectorId);
            var row = s == null ? null : Data(s.categoryId, s.buildingId, s.buildingLevel);
            if (row == null) { r.status = ERR_NO_BUILDING; return r; }
            var c = Collector(p, m.sectorId);
            int now = GameServer.Now();
            int[] production = Amounts(data.GetProduction(row)), capacity = Amounts(data.GetCapacity(row));
            for (int i = 0; i < 7; i++) r.resources[i] = (int)Math.Min((now - c.lastUpdate) * (long)production[i] / 3600, capacity[i]);
            c.lastUpdate = now;
            Pay(p, r.resources.Select(x => -x).ToArray());
            return r;
        });
        S<BuyResource>((p, m) =>
        {
            if (m.resources == null || m.resources.Any(x => x < 0)) return ERR_ARGUMENT;
            var amounts = m.resources.Concat(new int[7]).Take(7).ToArray();
            if (!Spend(p, prices.GetResourceGemPrice(ResourceMap.FromServerArray(amounts)))) return ERR_RESOURCES;
            Pay(p, amounts.Select(x => -x).ToArray());
            return OK;
        });
        S<SetName>((p, m) =>
        {
            if (string.IsNullOrEmpty(m.name)) return ERR_ARGUMENT;
            if (p.renameAct == 0) return ERR_RESOURCES;
            p.renameAct--;
            p.profile.name = m.name;
            return OK;
        });
        S<ModifyBattleDeck>((p, m) =>
        {
            var pl = p.profile.planet;
            pl.battleDecks = (pl.battleDecks ?? new BattleDeck[0]).Where(d => d.id != m.deckId).Concat(new[] { new BattleDeck { id = m.deckId, items = m.deckItems } }).ToArray();
            return OK;
        });
        S<MoveBuilding>((p, m) =>
        {
            Sector from = Find(p, m.fromLayer, m.fromSectorId), to = Find(p, m.toLayer, m.toSectorId);
            if (from == null || to == null) return ERR_SECTOR;
            if (from.buildingId == -1) return ERR_NO_BUILDING;
            if (to.buildingId != -1) return ERR_BUSY;
            to.buildingId = from.buildingId; to.categoryId = from.categoryId; to.buildingLevel = from.buildingLevel;
            from.buildingId = -1; from.categoryId = 0; from.buildingLevel = 0;
            // Its resource collector and a tower's weapon go with it; the client reads collectors on the ground's sectors alone
            // (by id), so one taken off the ground is kept on no sector.
            var pl = p.profile.planet;
            var c = m.fromLayer == 0 && pl.resourceCollectors != null ? pl.resourceCollectors.FirstOrDefault(x => x.sectorId == m.fromSectorId) : null;
            if (c != null) c.sectorId = m.toLayer == 0 ? m.toSectorId : byte.MaxValue;
            foreach (var w in (pl.buildingWeapons ?? new BuildingWeapon[0]).Where(w => w.layer == m.fromLayer && w.sectorId == m.fromSectorId))
            {
                w.layer = m.toLayer; w.sectorId = m.toSectorId;
            }
            return OK;
        });
        S<MoveSectors>((p, m) =>
        {
            // The client sends the ids of the whole layer in their new ring order, an empty island place as -1.
            var pl = p.profile.planet;
            var old = m.layer == 0 ? pl.sectors : m.layer == 1 ? pl.islandsLayer1 : null;
            var ids = m.sectorsIds ?? new int[0];
            if (old == null || m.layer == 0 && ids.Length != old.Length
                || !ids.Where(id => id != -1).OrderBy(id => id).SequenceEqual(old.Where(s => s != null).Select(s => (int)s.id).OrderBy(id => id))) return ERR_SECTOR;
            var order = ids.Select(id => id == -1 ? null : Find(p, m.layer, id)).ToArray();
            if (m.layer == 0) pl.sectors = order; else pl.islandsLayer1 = order;
            return OK;
        });
        S<RemoveObstacle>((p, m) =>
        {
            var s = Find(p, m.layer, m.sectorId);
            if (s == null || data.GetObstacleData(s.obstacle) == null) return ERR_NO_BUILDING;
            if (Busy(p)) return ERR_BUSY;
            if (!Pay(p, data.GetObstacleRemovalCost(s.obstacle).ToServerArray())) return ERR_RESOURCES;
            p.profile.planet.workers = Add(p.profile.planet.workers, new Worker { layer = m.layer, sectorId = m.sectorId, finishTime = GameServer.Now() + data.GetObstacleData(s.obstacle).RemovalTime });
            return OK;
        });
        S<CancelRemoveObstacle>((p, m) =>
        {
            var s = Find(p, m.layer, m.sectorId);
            if (s == null || !RemoveWorker(p, m.layer, m.sectorId)) return ERR_NO_BUILDING;
            Refund(p, data.GetObstacleRemovalCost(s.obstacle).ToServerArray());
            return OK;
        });
        S<BoostRemoveObstacle>((p, m) => Boost(p, m.layer, m.sectorId));
        S<UpgradeUnit>((p, m) =>
        {
            var pl = p.profile.planet;
            var next = data.GetUnit(m.itemId, pl.unitsLevels.ElementAtOrDefault(m.itemId) + 1);
            return next == null ? ERR_ARGUMENT : Upgrade(p, pl.unitsLevels, pl.unitsCardCounts, m.itemId, next.ResearchCardCount, next.ResearchCost);
        });
        S<UpgradeSpell>((p, m) =>
        {
            var pl = p.profile.planet;
            var next = data.GetSpell(m.itemId, pl.spellsLevels.ElementAtOrDefault(m.itemId) + 1);
            return next == null ? ERR_ARGUMENT : Upgrade(p, pl.spellsLevels, pl.spellsCardCounts, m.itemId, next.ResearchCardCount, next.ResearchCost);
        });
        S<UpgradeWeapon>((p, m) =>
        {
            var pl = p.profile.planet;
            var next = data.GetWeapon(m.itemId, pl.weaponsLevels.ElementAtOrDefault(m.itemId) + 1);
            return next == null ? ERR_ARGUMENT : Upgrade(p, pl.weaponsLevels, pl.weaponsCardCounts, m.itemId, next.ResearchCardCount, next.ResearchCost);
        });
        S<SelectWeapon>((p, m) =>
        {
            var s = Find(p, m.layer, m.sectorId);
            if (s == null || s.buildingId == -1 || s.categoryId != 2) return ERR_NO_BUILDING;
            var pl = p.profile.planet;
            pl.buildingWeapons = (pl.buildingWeapons ?? new BuildingWeapon[0]).Where(w => w.layer != m.layer || w.sectorId != m.sectorId)
                .Concat(new[] { new BuildingWeapon { layer = m.layer, sectorId = m.sectorId, weaponId = m.weaponId } }).ToArray();
            return OK;
        });
        S<BuyShield>((p, m) =>
        {
            var shield = data.GetShields().FirstOrDefault(x => x.TypeID == m.type);
            if (shield == null) return ERR_ARGUMENT;
            if (!Spend(p, shield.PriceInGems)) return ERR_RESOURCES;
            p.profile.planet.shieldExpirationTime = Math.Max(p.profile.planet.shieldExpirationTime, GameServer.Now()) + (int)shield.TimeInSeconds;
            return OK;
        });
        S<BuyIsland>((p, m) =>
        {
            // terrainId is the ground sector under the new island: the island takes its place in the ring, the next free
            // id and the type of the other islands (the client's first type, 1, for the first), as the client's prototype.
            var pl = p.profile.planet;
            int place = Array.FindIndex(pl.sectors, s => s.id == m.terrainId);
            var islands = pl.islandsLayer1.Where(s => s != null).ToList();
            if (place < 0 || place < pl.islandsLayer1.Length && pl.islandsLayer1[place] != null) return ERR_SECTOR;
            if (Busy(p)) return ERR_BUSY;
            if (!Pay(p, data.GetIslandCost(islands.Count + 1).ToServerArray())) return ERR_RESOURCES;
            if (pl.islandsLayer1.Length < pl.sectors.Length) Array.Resize(ref pl.islandsLayer1, pl.sectors.Length);
            pl.islandsLayer1[place] = new Sector { id = (byte)(islands.Count == 0 ? 0 : islands.Max(s => s.id) + 1), type = islands.Count == 0 ? (byte)1 : islands.Last().type, buildingId = -1 };
            return OK;
        });
        S<UpgradeIslands>((p, m) =>
        {
            var pl = p.profile.planet;
            var next = data.GetIsland(pl.islandsLevel + 1);
            if (next == null) return ERR_ARGUMENT;
            if (pl.islandsCardCount < next.ResearchCardCount) return ERR_RESOURCES;
            if (!Pay(p, ResourceMap.StringToResourceMap(next.ResearchCost).ToServerArray())) return ERR_RESOURCES;
            pl.islandsCardCount -= next.ResearchCardCount;
            // The experience of the level left, as the client adds it.
            p.profile.experience += data.GetIsland(pl.islandsLevel).Exp;
            pl.islandsLevel++;
            return OK;
        });
        R<ActivateCore>((p, m) =>
        {
            // Priced and timed by the town hall's level; no underground source is placed (255 on every underground sector).
            var core = data.GetCoreActivationCostData(TownHallLevel(p));
            var r = new ActivateCoreResponse { errors = "", newSourcePositions = Enumerable.Repeat(byte.MaxValue, Settings.NUM_SECTORS).ToArray() };
            if (GameServer.Now() - p.profile.planet.lastActivateCoreTime < core.CoreActivationTimeSec) r.status = ERR_BUSY;
            else if (!Pay(p, ResourceMap.StringToResourceMap(core.CoreActivationCost).ToServerArray())) r.status = ERR_RESOURCES;
            else p.profile.planet.lastActivateCoreTime = GameServer.Now();
            return r;
        });
        R<PostToChat>((p, m) =>
        {
            chat.Add(new ChatMessageItem { date = GameServer.Now(), profileId = p.profile.profileId, profileName = p.profile.name, text = m.text, actionCode = m.actionCode, leagueRank = p.profile.leagueRank });
            foreach (var x in players.Values.Where(x => x.session != null)) x.events.Add(new ChatEvent { chatMessage = chat.Last() });
            return null;
        });
        R<GetUserProfile>((p, m) =>
        {
            int id;
            Player other;
            if (int.TryParse(m.userProfileId, out id) && players.TryGetValue(id, out other))
                return new GetUserProfileSuccessed { userProfileStructure = other.profile, needHelpAvailable = NeedsHelp(other), myHelpEnergy = p.helpEnergy };
            return new GetUserProfileError { status = ERR_ARGUMENT, userProfileId = m.userProfileId };
        });
        R<GetTop>((p, m) =>
        {
            // The global top, or the top of the asking player's league.
            var top = players.Values.Where(x => m.global || x.profile.leagueRank == p.profile.leagueRank).OrderByDescending(x => x.profile.cups).ToList();
            int place = top.IndexOf(p) + 1;
            return new GetTopResponse
            {
                place = place, oldPlace = place,
                top = top.Take(100).Select(x => new RatingProfileStructure { profileId = x.profile.profileId, name = x.profile.name, cups = x.profile.cups, experience = x.profile.experience, leagueRank = x.profile.leagueRank,
                    clanId = x.profile.clanMember.clanId, clanName = x.profile.clanMember.clanName, clanEmblem = x.profile.clanMember.clanEmblem == null ? (byte)0 : x.profile.clanMember.clanEmblem[0] }).ToArray()
            };
        });
        R<GetFriendListPage>((p, m) => new GetFriendListPageResponse
        {
            pageIndex = m.pageIndex,
            friendProfileStructures = players.Values.Where(x => x != p).Skip(m.pageIndex * 20).Take(20)
                .Select(x => new FriendProfileStructure { profileId = x.profile.profileId, name = x.profile.name, cups = x.profile.cups, experience = x.profile.experience, leagueRank = x.profile.leagueRank, online = x.session != null }).ToArray()
        });
        R<RequestBattlePVP>((p, m) => Teleport(p));
        R<RequestBattlePVE>((p, m) => Teleport(p));
        R<RequestBattlePVPById>((p, m) =>
        {
            int id;
            Player other;
            return int.TryParse(m.stringId, out id) && players.TryGetValue(id, out other) && other != p ? Battle(p, other) : Reply(m, NO_ENEMY);
        });
        R<AttackAgressorPlanetPVP>((p, m) => Revenge(p, m.agressorProfileId));
        R<AttackResultPVP>((p, m) => AttackResult(p, m.attackResult));
        R<AttackResultPVE>((p, m) => AttackResult(p, m.attackResult));
        R<GoogleVerifyInappPurchase>((p, m) => NotPaid(m.sessionKey));
        R<AppleVerifyReceipt>((p, m) => NotPaid(m.sessionKey));
        R<GetJoinClans>((p, m) => new GetJoinClansResponse { clans = Clans.List() });
        R<ClanSummaryRequest_Twin>((p, m) => WithClans(m, Clans.List().FirstOrDefault(c => c.id == m.clanId)));
        R<ListClansRequest_Twin>((p, m) => WithClans(m, null));
        R<TopClansRequest_Twin>((p, m) => WithClans(m, null));
        // Settings: the language the player picks.
        S<SetLang>((p, m) => { p.lang = m.lang; return OK; });
        // Chests, ships and the daily shop (StubMain.Chests.cs).
        Chests();
        // Crash logs: kept per player and printed.
        R<CrashLog>((p, m) =>
        {
            p.crashLogs.Add(m.log);
            Console.WriteLine("[stand-in] crash log from player " + p.profile.profileId + " (" + m.platform + "): " + m.log);
            return null;
        });
        // Tops, clans, the troops and the inbox (StubMain.Social.cs).
        Social();
        // Missions (StubMain.Missions.cs).
        Missions();
        // A visitor's help: an upgrade on the friend's planet finishes HELP_SECONDS sooner, once, for one of the visitor's help energy.
        R<HelpFriend>((p, m) =>
        {
            Player friend;
            var h = m.helpStructure;
            var w = h != null && h.operation == (short)FriendBoostTypeEnum.BOOST_UPGRADE && players.TryGetValue(m.friendProfileId, out friend) && friend != p
                ? WorkerAt(friend, h.layer, h.sectorId) : null;
            if (w == null || helped.Contains(w) || w.finishTime <= GameServer.Now() || p.helpEnergy < 1) return new HelpFriendResponse { status = ERR_ARGUMENT };
            p.helpEnergy--;
            w.finishTime -= HELP_SECONDS;
            helped.Add(w);
            // The friend's client applies the help it reads from a chat event of this action code.
            var item = new FriendBoostItem { operation = FriendBoostTypeEnum.BOOST_UPGRADE, layer = h.layer, sectorId = h.sectorId, secondsBoosted = HELP_SECONDS };
            players[m.friendProfileId].events.Add(new ChatEvent { chatMessage = new ChatMessageItem { date = GameServer.Now(), profileId = p.profile.profileId, profileName = p.profile.name, text = LitJson.JsonMapper.ToJson(item), actionCode = (short)ActionCodeType.HELP_RECEIVED } });
            return new HelpFriendResponse { helpWasApplied = true };
        });
        // A battle's replay: the defender's planet, the attacker and the attack's result, once the result is in.
        R<RequestBattleInfo>((p, m) =>
        {
            RequestBattleInfoResponse battle;
            return replays.TryGetValue(m.battleId, out battle) && battle.attackResultPVPStructure != null ? battle : Reply(m, ERR_ARGUMENT);
        });
    }

    internal StubClan Clans;

    void S<T>(Func<Player, T, short> f) where T : BasicCommand
    {
        handlers[typeof(T)] = (p, c) => Reply(c, f(p, (T)c));
    }

    void R<T>(Func<Player, T, BasicCommand> f) where T : BasicCommand
    {
        handlers[typeof(T)] = (p, c) => f(p, (T)c);
    }

    /// <summary>The reply the client waits for: the *Response of the command, with its status set.</summary>
    internal static BasicCommand Reply(BasicCommand cmd, short status)
    {
        string name = cmd.GetType().Name, replyName;
        if (!replyNames.TryGetValue(name, out replyName))
            replyName = name.EndsWith("Request") ? name.Substring(0, name.Length - 7) + "Response" : name + "Response";
        var reply = GameServer.Create(replyName, cmd.GetType());
        if (reply != null)
        {
            GameServer.Set(reply, "status", status);
            GameServer.Set(reply, "serviceResult", status);
        }
        return reply;
    }

    public List<BasicCommand> Handle(BasicCommand cmd, string sid)
    {
        var replies = new List<BasicCommand>();
        if (cmd is Login)
        {
            replies.Add(Login((Login)cmd));
            return replies;
        }
        Player p;
        if (sid == null || !sessions.TryGetValue(sid, out p)) return null;
        Settle(p);
        Func<Player, BasicCommand, BasicCommand> h;
        var reply = handlers.TryGetValue(cmd.GetType(), out h) ? h(p, cmd) : Reply(cmd, OK);
        if (reply != null && !noReply.Contains(cmd.GetType().Name)) replies.Add(reply);
        replies.AddRange(p.events);
        p.events.Clear();
        return replies;
    }

    internal Player BySession(string sid)
    {
        Player p;
        return sid != null && sessions.TryGetValue(sid, out p) ? p : null;
    }

    BasicCommand Login(Login m)
    {
        Player p;
        if (m.profileId == 0)
        {
            p = NewPlayer();
        }
        else if (!players.TryGetValue(m.profileId, out p) || p.authKey != m.authKey)
        {
            return new LoginError { error = 1 };
        }
        if (p.session != null) sessions.Remove(p.session);
        p.lang = m.lang;
        p.session = Guid.NewGuid().ToString("N");
        sessions[p.session] = p;
        // The login's answer holds what the events waiting for him told (the chat, the helped upgrades).
        p.events.Clear();
        Settle(p);
        // The global chat goes newest first: the client adds it from the last entry back (ClanModel.OnEnterAccountReceived).
        return new EnterAccount
        {
            userProfileStructure = p.profile, serverTime = GameServer.Now(), chat = Enumerable.Reverse(chat).ToArray(), inbox = Inbox(p), sessionKey = p.session,
            endSeasonTime = GameServer.Now() + 7 * 86400, renameAct = (byte)p.renameAct, dailyItems = Daily(p), chests = p.chests, authKey = p.authKey
        };
    }

    /// <summary>A new player's planet: the buildings whose first level costs nothing (the town hall first) and a gold storage
    /// on the first sectors, an obstacle of each ObstacleData row beside the camp, islands at the first level.</summary>
    Player NewPlayer()
    {
        int id = nextProfileId++;
        var sectors = new Sector[Settings.NUM_SECTORS];
        for (int i = 0; i < sectors.Length; i++) sectors[i] = new Sector { id = (byte)i, buildingId = -1 };
        var free = freeBuildings.ToList();
        if (free.Count == 0) free.Add(BuildingType.TownHall.BuildingTypeId);
        free.Add(BuildingType.GoldStorage.BuildingTypeId);
        for (int i = 0; i < free.Count && i < sectors.Length; i++)
        {
            sectors[i].buildingId = PlanetHelper.GetBuildingIdByUniqueId(free[i]); sectors[i].categoryId = PlanetHelper.GetCategoryByUniqueId(free[i]); sectors[i].buildingLevel = 1;
        }
        // Just outside the first camp (the client's span of the town hall's available sectors), right, left, right...
        var obstacles = data.GetObstacles();
        int edge = (data.GetAvailableSectorsAmount(1) - 1) / 2 + 1;
        for (int i = 0; i < obstacles.Count; i++) sectors[i % 2 == 0 ? edge + i / 2 : sectors.Length - edge - i / 2].obstacle = (byte)obstacles[i].ObstacleID;
        var p = new Player
        {
            authKey = Guid.NewGuid().ToString("N"),
            profile = new UserProfileStructure
            {
                profileId = id, name = "Player" + id, gem = 500, gold = 2000, fish = 1000, bread = 1000, meat = 1000, wood = 1000, stone = 1000, iron = 1000,
                planet = new Planet { sectors = sectors, islandsLayer1 = new Sector[sectors.Length], islandsLevel = (byte)data.GetIsland(0).Level, undergroundBuildings = new Sector[0], battleDecks = new[] { new BattleDeck { id = 0, items = new DeckItem[0] } } },
                clanMember = new ClanMemberWraperStructure(), socialLinks = new SocialLink[0]
            }
        };
        NewCards(p.profile.planet);
        // The levels as the client reads them: one per type id, as the card counts, at level 1 where the data starts.
        var pl = p.profile.planet;
        // A first card of each unit and spell the first town hall level opens, which the attack menu puts in the deck.
        foreach (var u in data.GetAllUnits().Where(u => u.MinTHLevel <= 1)) pl.unitsCardCounts[u.TypeID] = 1;
        foreach (var s in data.GetAllSpells().Where(s => s.MinTHLevel <= 1)) pl.spellsCardCounts[s.TypeID] = 1;
        pl.unitsLevels = pl.unitsCardCounts.Select(x => (byte)1).ToArray();
        pl.spellsLevels = pl.spellsCardCounts.Select(x => (byte)1).ToArray();
        pl.weaponsLevels = pl.weaponsCardCounts.Select(x => (byte)1).ToArray();
        players[id] = p;
        return p;
    }

    BasicCommand Battle(Player p, Player enemy)
    {
        if (enemy == null)
        {
            var others = players.Values.Where(x => x != p).ToList();
            if (others.Count == 0) return new RequestBattlePVPResponse { status = NO_ENEMY };
            enemy = others[random.Next(others.Count)];
        }
        var r = new RequestBattlePVPResponse { profile = p.profile, enemyProfile = enemy.profile, battleId = nextBattleId++, winCups = WIN_CUPS, defeatCups = DEFEAT_CUPS };
        battles[r.battleId] = Tuple.Create(p, enemy, r.winCups, r.defeatCups);
        replays[r.battleId] = new RequestBattleInfoResponse { userProfileStructure = enemy.profile, attackerProfileStructure = new SimpleProfileStructure { profileId = p.profile.profileId, name = p.profile.name, cups = p.profile.cups, experience = p.profile.experience, leagueRank = p.profile.leagueRank } };
        return r;
    }

    /// <summary>A revenge on the player who attacked: his planet, as a random attack's; refused while his shield is up and
    /// once his attack is revenged, with the codes GameManager reads.</summary>
    BasicCommand Revenge(Player p, int aggressorId)
    {
        Player enemy;
        bool done;
        if (!players.TryGetValue(aggressorId, out enemy) || !revenged.TryGetValue(Tuple.Create(p, enemy), out done)) return new AttackAgressorPlanetPVPResponse { status = ERR_ARGUMENT };
        if (done || enemy.profile.planet.shieldExpirationTime > GameServer.Now()) return new AttackAgressorPlanetPVPResponse { status = done ? REVENGED : SHIELDED };
        revenged[Tuple.Create(p, enemy)] = true;
        var b = (RequestBattlePVPResponse)Battle(p, enemy);
        return new AttackAgressorPlanetPVPResponse { profile = b.profile, enemyProfile = b.enemyProfile, battleId = b.battleId, winCups = b.winCups, defeatCups = b.defeatCups };
    }

    /// <summary>A random attack: the client has paid the teleport for its town hall's level before it asks.</summary>
    BasicCommand Teleport(Player p)
    {
        if (!Pay(p, data.GetTeleportCostData(TownHallLevel(p)).GetResourceBuildCost().ToServerArray())) return new RequestBattlePVPResponse { status = ERR_RESOURCES };
        return Battle(p, null);
    }

    /// <summary>The battle's result as the client computed it: a win (a star) takes the win cups from the defender, a defeat
    /// gives him the defeat cups; the stars and the damaged buildings' loot go to the attacker.</summary>
    BasicCommand AttackResult(Player p, AttackResultPVPStructure result)
    {
        Tuple<Player, Player, int, int> battle;
        if (result == null || !battles.TryGetValue(result.battleId, out battle) || battle.Item1 != p) return new AttackResultPVPResponse { status = ERR_ARGUMENT, chestTypeId = -1 };
        battles.Remove(result.battleId);
        revenged[Tuple.Create(battle.Item2, p)] = false;
        replays[result.battleId].attackResultPVPStructure = result;
        var defender = battle.Item2.profile;
        int cups = result.starsCount > 0 ? battle.Item3 : -Math.Min(battle.Item4, p.profile.cups);
        AddCups(p.profile, cups);
        AddCups(defender, -cups);
        p.profile.stars += result.starsCount;
        var loot = Loot(battle.Item2, result.buildingDamages ?? new BuildingDamage[0]);
        Pay(battle.Item2, loot);
        Give(p, loot);
        int chest = result.starsCount > 0 ? WonChest(p) : -1;
        return new AttackResultPVPResponse { chestTypeId = chest, cups = cups };
    }

    /// <summary>The damaged storages' loot as the client takes it: the defender's stock fills the town hall and then each storage
    /// of its resource up to capacity, each keeping its loot rate's share; a storage loses the part of that share that the
    /// damage is of its hit points, the town hall nothing.</summary>
    int[] Loot(Player defender, BuildingDamage[] damages)
    {
        var u = defender.profile;
        int[] have = Stored(u), loot = new int[7];
        var hallCapacity = Amounts(data.GetCapacity(Data(1, 0, TownHallLevel(defender))));
        for (int i = 0; i < 7; i++)
        {
            int left = have[i] - Math.Min(have[i], hallCapacity[i]);
            int storage = ru.albevex.orbix.world.common.ResourceType.FromInt(i).StorageBuildingType.BuildingTypeId;
            foreach (var s in u.planet.sectors.Where(x => x.buildingId != -1 && PlanetHelper.GetUniqueBuildingId(x.buildingId, x.categoryId) == storage && x.buildingLevel > 0))
            {
                var row = Data(s.categoryId, s.buildingId, s.buildingLevel);
                int fits = Math.Min(left, Amounts(data.GetCapacity(row))[i]);
                left -= fits;
                var hit = damages.FirstOrDefault(d => d.layer == 0 && d.sectorId == s.id);
                if (hit != null && row.MaxHP > 0) loot[i] += (int)(Math.Floor(fits * data.GetAttackData("StoragesLootRate")) * Math.Min(1, hit.damage / row.MaxHP));
            }
        }
        return loot;
    }

    /// <summary>Gives what the player's town hall and storages hold room for, as the client does (ChangeResourceValue).</summary>
    void Give(Player p, int[] amounts)
    {
        int[] have = Stored(p.profile), room = Capacity(p);
        Pay(p, amounts.Select((x, i) => -Math.Max(0, Math.Min(x, room[i] - have[i]))).ToArray());
    }

    /// <summary>What the town hall and the storages of each resource hold.</summary>
    int[] Capacity(Player p)
    {
        var capacity = new int[7];
        foreach (var s in p.profile.planet.sectors.Where(x => x.buildingId != -1 && x.buildingLevel > 0))
        {
            var held = Amounts(data.GetCapacity(Data(s.categoryId, s.buildingId, s.buildingLevel)));
            int id = PlanetHelper.GetUniqueBuildingId(s.buildingId, s.categoryId);
            for (int i = 0; i < 7; i++)
                if (id == BuildingType.TownHall.BuildingTypeId || id == ru.albevex.orbix.world.common.ResourceType.FromInt(i).StorageBuildingType.BuildingTypeId) capacity[i] += held[i];
        }
        return capacity;
    }

    BasicCommand WithClans(BasicCommand m, generated.com.albevex.clanserver.messages.structures.ClanTO clan)
    {
        var r = Reply(m, clan == null && m is ClanSummaryRequest_Twin ? ERR_ARGUMENT : OK);
        if (clan != null) GameServer.Set(r, "clan", clan);
        GameServer.Set(r, "clans", Clans.List().OrderByDescending(c => c.rating).ToArray());
        // The clans' top: no earlier places, and the season's end.
        GameServer.Set(r, "oldPlaces", new int[Clans.List().Length]);
        GameServer.Set(r, "finishSeasonDate", seasonEnd);
        return r;
    }

    static BasicCommand NotPaid(string sessionKey)
    {
        return new VerifyPaymentResult { result = 1, count = 0, sessionKey = sessionKey };
    }

    /// <summary>Finishes the builds, upgrades and obstacle removals whose time has passed, with the experience the client
    /// adds for their time; a finished production building starts producing. The client reads the first worker of the
    /// planet it is sent, so a free builder is kept there as a worker on no layer; and it reads a defence building's weapon
    /// from the planet's list alone, so each one is listed (its data's default weapon until one is selected). His league
    /// follows his cups.</summary>
    void Settle(Player p)
    {
        p.profile.leagueRank = League(p.profile.cups);
        var pl = p.profile.planet;
        pl.workers = pl.workers ?? new Worker[0];
        foreach (var w in pl.workers.Where(w => w.finishTime <= GameServer.Now()))
        {
            var s = Find(p, w.layer, w.sectorId);
            if (s != null && s.buildingId == -1 && s.obstacle != 0)
            {
                Pay(p, (-data.GetObstacleReward(s.obstacle)).ToServerArray());
                p.profile.experience += UserProfileHelper.GetExperienceByTime(data.GetObstacleData(s.obstacle).RemovalTime);
                s.obstacle = 0;
            }
            else if (s != null)
            {
                var row = Data(s.categoryId, s.buildingId, ++s.buildingLevel);
                if (row == null) continue;
                p.profile.experience += UserProfileHelper.GetExperienceByTime(row.BuildTime);
                if (s.buildingLevel == 1 && Amounts(data.GetProduction(row)).Any(x => x > 0)) Collector(p, s.id).lastUpdate = w.finishTime;
            }
        }
        pl.workers = pl.workers.Where(w => w.finishTime > GameServer.Now()).ToArray();
        if (pl.workers.Length == 0) pl.workers = new[] { new Worker { layer = byte.MaxValue } };
        pl.buildingWeapons = new[] { pl.sectors, pl.islandsLayer1 }.SelectMany((layer, i) => (layer ?? new Sector[0]).Where(s => s != null && s.buildingId != -1 && s.categoryId == 2)
            .Select(s => (pl.buildingWeapons ?? new BuildingWeapon[0]).FirstOrDefault(w => w.layer == i && w.sectorId == s.id)
                ?? new BuildingWeapon { layer = (byte)i, sectorId = s.id, weaponId = (byte)data.GetBuildingData<DefenseBuildingData>(PlanetHelper.GetUniqueBuildingId(s.buildingId, 2), 1).GetDefaultWeapon() })).ToArray();
    }

    /// <summary>Adds cups to a player's profile (none below zero); his league follows them.</summary>
    internal void AddCups(UserProfileStructure u, int cups)
    {
        u.cups = Math.Max(0, u.cups + cups);
        u.leagueRank = League(u.cups);
    }

    /// <summary>The rank of the league of the cups, as the client's LeaguesData bounds them: the highest whose least cups they reach.</summary>
    byte League(int cups)
    {
        return (byte)Enumerable.Range(1, data.GetLeaguesCount()).Select(data.GetLeagueData).Where(l => l.MinCups <= cups).Select(l => l.Rank).DefaultIfEmpty(0).Last();
    }

    /// <summary>What a visitor may help with: each upgrade under way on the planet's sectors or islands, not helped yet.</summary>
    HelpStructure[] NeedsHelp(Player p)
    {
        return p.profile.planet.workers.Where(w => w.layer <= 1 && w.finishTime > GameServer.Now() && !helped.Contains(w))
            .Select(w => new HelpStructure { operation = (short)FriendBoostTypeEnum.BOOST_UPGRADE, layer = w.layer, sectorId = w.sectorId }).ToArray();
    }

    static Sector Find(Player p, int layer, int id)
    {
        var pl = p.profile.planet;
        var arr = layer == 0 ? pl.sectors : layer == 1 ? pl.islandsLayer1 : layer == 2 ? pl.undergroundBuildings : null;
        return arr == null ? null : arr.FirstOrDefault(s => s != null && s.id == id);
    }

    static Worker WorkerAt(Player p, int layer, int id)
    {
        var w = p.profile.planet.workers;
        return w == null ? null : w.FirstOrDefault(x => x.layer == layer && x.sectorId == id);
    }

    static bool RemoveWorker(Player p, int layer, int id)
    {
        var w = WorkerAt(p, layer, id);
        if (w == null) return false;
        p.profile.planet.workers = p.profile.planet.workers.Where(x => x != w).ToArray();
        return true;
    }

    ResourceCollector Collector(Player p, byte sectorId)
    {
        var pl = p.profile.planet;
        var c = pl.resourceCollectors == null ? null : pl.resourceCollectors.FirstOrDefault(x => x.sectorId == sectorId);
        if (c == null)
        {
            c = new ResourceCollector { sectorId = sectorId, lastUpdate = GameServer.Now() };
            pl.resourceCollectors = Add(pl.resourceCollectors, c);
        }
        return c;
    }

    /// <summary>The client's data of the building at the level; none for level 0 (under construction) or a building the data lacks.</summary>
    BuildingData Data(int cat, int type, int level)
    {
        try { return level == 0 ? null : data.GetBuildingData<BuildingData>(PlanetHelper.GetUniqueBuildingId((short)type, (byte)cat), level); }
        catch (KeyNotFoundException) { return null; }
    }

    /// <summary>A resource building's production or capacity in resource order; nothing for other buildings.</summary>
    static int[] Amounts(ResourceMap map)
    {
        return map == null ? new int[7] : map.ToServerArray();
    }

    /// <summary>Takes the resources (gold, fish, bread, meat, wood, stone, iron) if all are there; negative amounts give.</summary>
    static bool Pay(Player p, int[] cost)
    {
        var u = p.profile;
        int[] have = Stored(u);
        for (int i = 0; i < 7; i++) if (have[i] < cost[i]) return false;
        u.gold -= cost[0]; u.fish -= cost[1]; u.bread -= cost[2]; u.meat -= cost[3]; u.wood -= cost[4]; u.stone -= cost[5]; u.iron -= cost[6];
        return true;
    }

    /// <summary>The player's resources in resource order (gold, fish, bread, meat, wood, stone, iron).</summary>
    internal static int[] Stored(UserProfileStructure u)
    {
        return new[] { u.gold, u.fish, u.bread, u.meat, u.wood, u.stone, u.iron };
    }

    /// <summary>Gives back the cost less the penalty for stopping, as the client's SectorUIManager.ResourcesBack.</summary>
    void Refund(Player p, int[] cost)
    {
        Pay(p, (-(ResourceMap.FromServerArray(cost) * (1 - data.GetCommonData("StopBuildingPenalty")))).ToServerArray());
    }

    /// <summary>Finishes the builder's work on the sector now, for the gems the client's ResourceHelper asks for the time left.</summary>
    short Boost(Player p, int layer, int id)
    {
        var w = WorkerAt(p, layer, id);
        if (w == null) return ERR_NO_BUILDING;
        if (!Spend(p, prices.GetTimeGemPrice(w.finishTime - GameServer.Now()))) return ERR_RESOURCES;
        w.finishTime = GameServer.Now();
        Settle(p);
        return OK;
    }

    /// <summary>The level of the player's town hall (1 without one).</summary>
    static int TownHallLevel(Player p)
    {
        return p.profile.planet.sectors.Where(s => s.buildingId != -1 && PlanetHelper.GetUniqueBuildingId(s.buildingId, s.categoryId) == BuildingType.TownHall.BuildingTypeId)
            .Select(s => (int)s.buildingLevel).DefaultIfEmpty(1).Max();
    }

    /// <summary>The one builder works on a sector (the free builder is kept as a worker on no layer).</summary>
    static bool Busy(Player p)
    {
        return p.profile.planet.workers.Any(w => w.layer != byte.MaxValue);
    }

    static bool Spend(Player p, int gems)
    {
        if (p.profile.gem < gems) return false;
        p.profile.gem -= gems;
        return true;
    }

    /// <summary>An upgrade as the client makes it (BattleDeckManager.Upgrade*, the *Action's CheckResources): the next level's
    /// research cards and cost taken, the level raised; refused, taking nothing, without them.</summary>
    static short Upgrade(Player p, byte[] levels, int[] cards, int id, int cardCount, string cost)
    {
        if (cards == null || cards.Length <= id || cards[id] < cardCount) return ERR_RESOURCES;
        if (!Pay(p, ResourceMap.StringToResourceMap(cost).ToServerArray())) return ERR_RESOURCES;
        cards[id] -= cardCount;
        levels[id]++;
        return OK;
    }

    static T[] Add<T>(T[] arr, T item)
    {
        return (arr ?? new T[0]).Concat(new[] { item }).ToArray();
    }
}

/*
 * Turns server transfer structures (profiles, ratings, clan data, invites, news, chat messages and
 * helps) into the client's view contexts. It also turns a loaded planet back into the server's
 * Planet and Sector shape, for profile snapshots and mission level files. Each context is built
 * through NdataContextFactory.Build. The helpers FillPlayer, FillTopPlayer and LogMsg set the
 * shared player and log fields in one place for all converters. Both injected properties must be
 * set before use: the context converters need the factory, and ConvertClanTO also needs
 * GameDataManager. ToPlanet and AllSectors list the numbered sectors first and then the islands,
 * so their output keeps that order.
 */
using System.Collections.Generic;
using generated.com.albevex.clanserver.messages.structures;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using IoC;
using LitJson;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;

/// <summary>
/// Turns server structures into the client's models and NData contexts.
/// </summary>
public class ConvertServerType
{
    /// <summary>
    /// Set by the IoC container through the Inject attribute; the private getter means only this
    /// class reads it.
    /// </summary>
    [Inject]
    public INdataContextFactory NdataContextFactory { private get; set; }
    /// <summary>
    /// Fully qualified so it names the world-model GameDataManager; ConvertClanTO reads ClanMaxSize
    /// from it.
    /// </summary>
    [Inject]
    public ru.albevex.orbix.world.common.IGameDataManager GameDataManager { private get; set; }

    /// <summary>
    /// A mission planet is loaded like a player's profile: its id is the mission id.
    /// </summary>
    public UserProfileStructure ConvertMissionStructure(MissionPlanetStructure mission)
    {
        // Only name, id and planet are copied; clanMember gets an empty ClanMemberWraperStructure,
        // so code reading it finds an object with default fields instead of null.
        return new UserProfileStructure
        {
            name = mission.name,
            profileId = mission.profileId,
            planet = mission.planet,
            clanMember = new ClanMemberWraperStructure()
        };
    }

    public List<FriendBoostItem> GetFriendBoostItems(HelpStructure[] helps)
    {
        List<FriendBoostItem> items = new List<FriendBoostItem>();
        // A null helps array gives an empty list, never null.
        if (helps != null)
        {
            foreach (HelpStructure help in helps)
            {
                // The server's operation number is cast straight to FriendBoostTypeEnum, so both
                // sides must use the same numbering; a number with no enum member still casts
                // without error.
                items.Add(new FriendBoostItem { operation = (FriendBoostTypeEnum)help.operation, layer = help.layer, sectorId = help.sectorId });
            }
        }
        return items;
    }

    /// <summary>
    /// A friend-help chat message carries the help as JSON with FriendBoostItem's field names.
    /// </summary>
    public FriendBoostItem ConvertJsonToHelpStructure(string json)
    {
        // LitJson matches JSON keys to FriendBoostItem's fields by name, and malformed JSON throws
        // from here.
        return JsonMapper.ToObject<FriendBoostItem>(json);
    }

    public short ConvertStatusInClan(PlayerContext.StatusInClan status)
    {
        // The enum's underlying number goes out unchanged, so the status numbering must agree with
        // the server's.
        return (short)status;
    }

    /// <summary>
    /// DeltaPlace is how many places the player rose since oldPlace (0 when there was none).
    /// </summary>
    public TopPlayerContext ConvertRaitingProfileStructureToTopPlayerContext(RatingProfileStructure profile, int place)
    {
        return NdataContextFactory.Build(() =>
        {
            TopPlayerContext context = new TopPlayerContext();
            FillTopPlayer(context, profile.profileId, profile.name, profile.cups, profile.experience, profile.leagueRank, profile.clanId, profile.clanName, profile.clanEmblem);
            context.CurrentPlace = place;
            // Example: oldPlace 10 and place 7 give DeltaPlace 3; oldPlace 5 and place 8 give -3;
            // oldPlace 0 gives 0.
            context.DeltaPlace = profile.oldPlace > 0 ? profile.oldPlace - place : 0;
            context.VictoryInBattle = profile.attackWinCount;
            context.DefeatsInBattles = profile.defenceWinCount;
            return context;
        });
    }

    public TopFriendContext GetFriendsContext(FriendProfileStructure profile)
    {
        return NdataContextFactory.Build(() =>
        {
            TopFriendContext context = new TopFriendContext();
            FillTopPlayer(context, profile.profileId, profile.name, profile.cups, profile.experience, profile.leagueRank, profile.clanId, profile.clanName, profile.clanEmblem);
            // A profile without a socialLink gets a null SociaId instead of throwing.
            context.SociaId = profile.socialLink != null ? profile.socialLink.stringId : null;
            context.Online = profile.online;
            return context;
        });
    }

    public PlayerContext ConvertUserProfileToPlayer(UserProfileStructure profile)
    {
        return NdataContextFactory.Build(() =>
        {
            PlayerContext context = new PlayerContext();
            ClanMemberWraperStructure clan = profile.clanMember;
            // A profile without a clanMember counts as clanless: clanId 0 makes FillPlayer set
            // IsInClan to false.
            FillPlayer(context, profile.profileId, profile.name, profile.cups, profile.experience, profile.leagueRank,
                clan != null ? clan.clanId : 0, clan != null ? clan.clanName : null);
            return context;
        });
    }

    public PlayerContext ConvertSimpleProfileToPlayer(SimpleProfileStructure profile)
    {
        return NdataContextFactory.Build(() =>
        {
            PlayerContext context = new PlayerContext();
            FillPlayer(context, profile.profileId, profile.name, profile.cups, profile.experience, profile.leagueRank, profile.clanId, profile.clanName);
            return context;
        });
    }

    public DefLogItemMsgContext ConvertInviteStructure(InviteStructure invite)
    {
        // An invite is logged as a ClanForm entry with empty text, and the clan it names is
        // attached as its own ClanContext.
        DefLogItemMsgContext item = LogMsg(invite.inviteDate, DefLogItemMsgContext.Status.ClanForm, string.Empty, invite.profileId, invite.name);
        item.Clan = NdataContextFactory.Build(() => new ClanContext
        {
            ClanId = invite.clanId,
            Name = invite.clanName,
            IconName = EmblemName(invite.clanEmblem)
        });
        return item;
    }

    public DefLogItemMsgContext convertNewsToLogMsgContext(NewsTO news)
    {
        return LogMsg(news.logDate, DefLogItemMsgContext.Status.ClanNews, news.text, news.publisherProfileId, news.publisherName);
    }

    /// <summary>
    /// A clan post (action 7110) shown in the inbox; its text is the message's parameters.
    /// </summary>
    public DefLogItemMsgContext convertClanChatMessageToLogMsgContext(ChatMessageTO message)
    {
        return LogMsg(message.logDate, DefLogItemMsgContext.Status.ClanNews, message.parameters, message.publisherProfileId, message.publisherName);
    }

    /// <summary>
    /// A mail (action 8110) from another player.
    /// </summary>
    public DefLogItemMsgContext ConvertGlobalChatMesgToDefLog(ChatMessageItem message)
    {
        return LogMsg(message.date, DefLogItemMsgContext.Status.Mail, message.text, message.profileId, message.profileName);
    }

    /// <summary>
    /// A friend's help (action 8120).
    /// </summary>
    public DefLogItemMsgContext ConverFriendHelpMesgToDefLog(ChatMessageItem message)
    {
        return LogMsg(message.date, DefLogItemMsgContext.Status.FriendHelp, message.text, message.profileId, message.profileName);
    }

    public ChatMessageContext ConvertGlobalChatMessageTO(ChatMessageItem message, int index)
    {
        return NdataContextFactory.Build(() => new ChatMessageContext
        {
            PublisherId = message.profileId,
            PlayerName = message.profileName,
            Text = message.text
        });
    }

    /// <summary>
    /// Clan chat: a join request (7000) is marked as such; a troop request (7122) and its update
    /// (7123) carry JSON parameters {"text", "capacity", "received", "troops"}, any other action
    /// its text.
    /// </summary>
    public ChatMessageContext ConvertClanChatMessageTO(ChatMessageTO message, int index)
    {
        return NdataContextFactory.Build(() =>
        {
            ChatMessageContext context = new ChatMessageContext
            {
                PublisherId = message.publisherProfileId,
                PlayerName = message.publisherName,
                Text = message.parameters,
                IsJoinRequest = message.actionCode == (short)ActionCodeType.JOIN_REQUEST
            };
            // IsActiveJoinRequest starts equal to IsJoinRequest, so every join request begins
            // active.
            context.IsActiveJoinRequest = context.IsJoinRequest;
            // Only these two action codes carry JSON parameters; for any other code Text keeps the
            // raw parameters string.
            if (message.actionCode == (short)ActionCodeType.DONATE_TROOPS_CHAT_REQUEST || message.actionCode == (short)ActionCodeType.DONATE_TROOPS_REQUEST)
            {
                // LitJson's explicit casts throw when a value has another JSON type, for example a
                // capacity sent as a string.
                JsonData data = JsonMapper.ToObject(message.parameters);
                context.Text = (string)data["text"];
                context.TroopsCapacity = (int)data["capacity"];
                context.TroopsReceived = (int)data["received"];
                JsonData troops = data["troops"];
                // Each troops element is added in order to DonatedTroops, which this method
                // appends to without clearing.
                for (int i = 0; i < troops.Count; i++)
                {
                    context.DonatedTroops.Add((int)troops[i]);
                }
            }
            return context;
        });
    }

    public ClanContext ConvertClanEnterAccount(generated.com.albevex.clanserver.messages.response.EnterAccount response, bool isMyClan)
    {
        return ConvertClanTO(response.clan, isMyClan);
    }

    public List<ClanContext> ConvertClanTOList(ClanTO[] clans)
    {
        // A null clans array gives an empty list, and no entry in it is marked as the player's own
        // clan.
        List<ClanContext> list = new List<ClanContext>();
        if (clans != null)
        {
            foreach (ClanTO clan in clans)
            {
                list.Add(ConvertClanTO(clan, false));
            }
        }
        return list;
    }

    /// <summary>
    /// Members come only with a clan's summary; without them the clan's size is its member count.
    /// </summary>
    public ClanContext ConvertClanTO(ClanTO clan, bool isMyClan)
    {
        // Here the context is filled after Build returns, not inside the delegate as the other
        // converters do.
        ClanContext context = NdataContextFactory.Build(() => new ClanContext());
        context.ClanId = clan.id;
        context.Name = clan.name;
        context.ClanTypeId = clan.type;
        context.MinRating = clan.joinRating;
        context.IconName = EmblemName(clan.emblem);
        context.Rating = clan.rating;
        context.Description = clan.description;
        // Every clan gets the same maximum, read from common data under ClanMaxSize.
        context.MaxMembers = (int)GameDataManager.GetCommonData("ClanMaxSize");
        // Example: a summary with 12 members gives 12 whatever size says; with members null and
        // size 30 it gives 30.
        context.CurrentMembers = clan.members != null ? clan.members.Length : clan.size;
        context.IsMyClan = isMyClan;
        if (clan.members != null)
        {
            foreach (ClanMemberTO member in clan.members)
            {
                PlayerContext player = NdataContextFactory.Build(() => new PlayerContext());
                // The member's rating goes into the cups slot, so it becomes the player's Rating;
                // clan id and name come from the enclosing clan.
                FillPlayer(player, member.profileId, member.name, member.rating, member.experience, member.leagueRank, clan.id, clan.name);
                // rank is cast straight to StatusInClan, the same numbering ConvertStatusInClan
                // sends back.
                player.PlayerStatusInClan = (PlayerContext.StatusInClan)member.rank;
                player.ClanTroopsReceived = member.troopsReceived;
                player.ClanTroopsDonated = member.troopsDonated;
                context.Players.Add(player);
                // If several members are Leader the last one wins; with none, Leader keeps the
                // value the new ClanContext started with.
                if (player.PlayerStatusInClan == PlayerContext.StatusInClan.Leader)
                {
                    context.Leader = player;
                }
            }
        }
        return context;
    }

    /// <summary>
    /// A snapshot of a loaded planet's sectors and islands, as the server would send it.
    /// </summary>
    public UserProfileStructure ConvertToServerUserProfileStructure(IUserPlanet planet, int profileId)
    {
        // The caller supplies profileId; name and every other profile field keep their defaults.
        return new UserProfileStructure
        {
            profileId = profileId,
            planet = ToPlanet(planet),
            clanMember = new ClanMemberWraperStructure()
        };
    }

    /// <summary>
    /// The edit mode's mission level file: the planet under the level number, with its boss.
    /// </summary>
    public MissionPlanetStructure ConvertToMissionPlanetStructure(IUserPlanet planet, int level, int bossId)
    {
        // The level number is used as both stringId and profileId, so level 12 gives stringId "12"
        // and profileId 12, which ConvertMissionStructure later copies as the profile id.
        return new MissionPlanetStructure
        {
            stringId = level.ToString(),
            profileId = level,
            planet = ToPlanet(planet),
            bossId = bossId
        };
    }

    /// <summary>
    /// The chests placed on the planet's buildings (a chest id above 0), as closed chests.
    /// </summary>
    public ChestInfo[] GetChests(IUserPlanet planet)
    {
        List<ChestInfo> chests = new List<ChestInfo>();
        foreach (PlanetSector sector in AllSectors(planet))
        {
            IBuilding building = sector.GetBuilding();
            // A chest id of 0 or less means the building has no chest; island buildings are
            // checked too, through AllSectors.
            if (building != null && building.GetChestId() > 0)
            {
                // chestStatus 0 marks the chest as closed; the sector's layer type is narrowed to
                // a byte.
                chests.Add(new ChestInfo { layer = (byte)sector.GetSectorLayerType(), sectorId = sector.GetId(), chestId = building.GetChestId(), chestStatus = 0 });
            }
        }
        return chests.ToArray();
    }

    private Planet ToPlanet(IUserPlanet planet)
    {
        // Numbered sectors go in index order, 0 to count minus 1.
        List<Sector> sectors = new List<Sector>();
        for (int i = 0; i < planet.GetSectorsCount(); i++)
        {
            sectors.Add(ToSector(planet.GetSector(i)));
        }
        List<Sector> islands = new List<Sector>();
        foreach (IPlanetSector island in planet.GetAllIslands())
        {
            // The cast expects each island to be a PlanetSector; any other IPlanetSector throws
            // InvalidCastException.
            islands.Add(ToSector((PlanetSector)island));
        }
        // Sectors and layer-1 islands come from the planet; the other collections are empty
        // arrays, not null, so readers can loop over them.
        return new Planet
        {
            sectors = sectors.ToArray(),
            islandsLayer1 = islands.ToArray(),
            undergroundBuildings = new Sector[0],
            // The planet's first worker is read when its sectors are built; a free one works on no layer.
            workers = new[] { new Worker { layer = byte.MaxValue } },
            resourceCollectors = new ResourceCollector[0],
            battleDecks = new BattleDeck[0],
            undergroundSources = new UndergroundSource[0],
            shields = new Shield[0],
            chests = new ChestInfo[0]
        };
    }

    private static Sector ToSector(PlanetSector sector)
    {
        Sector result = new Sector
        {
            id = sector.GetId(),
            type = sector.GetTypeId(),
            form = sector.GetForm(),
            obstacle = (byte)sector.GetObstacleId(),
            frontDecoration = sector.GetFrontDecoration(),
            backDecoration = sector.GetBackDecoration(),
            // No building is a negative id, as the sector reads it.
            buildingId = -1
        };
        IBuilding building = sector.GetBuilding();
        if (building != null)
        {
            // Example: a building type id of 1203 gives buildingId 3 (1203 % 100), and
            // PlanetHelper derives the category from the full 1203.
            int uniqueId = building.GetBuildingType().BuildingTypeId;
            result.buildingId = (short)(uniqueId % 100);
            result.categoryId = PlanetHelper.GetCategoryByUniqueId(uniqueId);
            result.buildingLevel = (byte)building.GetLevel();
        }
        return result;
    }

    private static List<PlanetSector> AllSectors(IUserPlanet planet)
    {
        // Same order as ToPlanet: numbered sectors, then islands.
        List<PlanetSector> all = new List<PlanetSector>();
        for (int i = 0; i < planet.GetSectorsCount(); i++)
        {
            all.Add(planet.GetSector(i));
        }
        foreach (IPlanetSector island in planet.GetAllIslands())
        {
            all.Add((PlanetSector)island);
        }
        return all;
    }

    private DefLogItemMsgContext LogMsg(long time, DefLogItemMsgContext.Status type, string text, int profileId, string name)
    {
        // The player context is built by a nested Build inside the outer delegate, with only its
        // id and name set.
        return NdataContextFactory.Build(() => new DefLogItemMsgContext
        {
            msgTime = time,
            MsgType = (byte)type,
            Text = text,
            Player = NdataContextFactory.Build(() => new PlayerContext { Id = profileId, Name = name })
        });
    }

    private static string EmblemName(byte[] emblem)
    {
        // Only the first emblem byte picks the icon; a null or empty emblem uses 0.
        return AlbevexHelper.GetClanIcon(emblem != null && emblem.Length > 0 ? emblem[0] : (byte)0);
    }

    private void FillTopPlayer(TopPlayerContext context, int id, string name, int cups, int experience, int leagueRank, int clanId, string clanName, byte clanEmblem)
    {
        FillPlayer(context, id, name, cups, experience, leagueRank, clanId, clanName);
        context.PlayerName = name;
        context.ClanName = clanName;
        context.ClanIcon = AlbevexHelper.GetClanIcon(clanEmblem);
        // Needs RootModel.instance.rootContext.Player to be set already; otherwise this line
        // throws.
        context.IsYou = id == RootModel.instance.rootContext.Player.Id;
    }

    private void FillPlayer(PlayerContext context, int id, string name, int cups, int experience, int leagueRank, int clanId, string clanName)
    {
        context.Id = id;
        context.Name = name;
        context.Rating = cups;
        // Level is worked out from experience by UserProfileHelper, not taken from the server.
        context.Level = UserProfileHelper.GetLevelOfExp(experience);
        context.LeagueId = leagueRank;
        context.ClanId = clanId;
        context.ClanName = clanName;
        // A clanId of 0 means no clan.
        context.IsInClan = clanId != 0;
    }
}

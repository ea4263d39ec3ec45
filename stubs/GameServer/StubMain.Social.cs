// The main stand-in's part for tops, clans, the troops and the inbox (see StubMain.cs): a join request goes to the
// clan's chat, a troop donation to the requester's castle, an inbox post waits for its recipient's next login.
using System.Collections.Generic;
using System.Linq;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.utils;

partial class StubMain
{
    // The clans' season ends a week after the stand-in starts.
    internal readonly int seasonEnd = GameServer.Now() + 7 * 86400;
    // Each recipient's inbox, oldest first.
    readonly Dictionary<int, List<ChatMessageItem>> inboxes = new Dictionary<int, List<ChatMessageItem>>();

    void Social()
    {
        R<PostToInbox>((p, m) =>
        {
            if (players.ContainsKey(m.toProfileId))
            {
                if (!inboxes.ContainsKey(m.toProfileId)) inboxes[m.toProfileId] = new List<ChatMessageItem>();
                inboxes[m.toProfileId].Add(new ChatMessageItem { date = GameServer.Now(), profileId = p.profile.profileId, profileName = p.profile.name, text = m.text, actionCode = m.actionCode, leagueRank = p.profile.leagueRank });
            }
            return null;
        });
        R<JoinRequest>((p, m) =>
        {
            Clans.JoinRequest(p, m.clanId, m.text);
            return null;
        });
        R<DonateTroopRequest>((p, m) => Clans.Donate(p, m.memberId, m.unitTypeId));
    }

    /// <summary>The inbox handed over at login, newest first as the global chat (the client adds it from the last entry back).</summary>
    ChatMessageItem[] Inbox(Player p)
    {
        List<ChatMessageItem> inbox;
        return inboxes.TryGetValue(p.profile.profileId, out inbox) ? Enumerable.Reverse(inbox).ToArray() : new ChatMessageItem[0];
    }

    /// <summary>The troops the player's clan castle takes, 0 without a built castle.</summary>
    internal int CastleCapacity(Player p)
    {
        var castle = p.profile.planet.sectors.FirstOrDefault(s => s.buildingId != -1 && PlanetHelper.GetUniqueBuildingId(s.buildingId, s.categoryId) == BuildingType.ClanCastle.BuildingTypeId);
        return castle != null ? data.GetBuildingData<ArmyBuildingData>(BuildingType.ClanCastle.BuildingTypeId, castle.buildingLevel).TroopCapacity : 0;
    }

    /// <summary>A unit's game data at the player's level of it (1 if he has none), as the client reads it; null for no such unit.</summary>
    internal UnitData Unit(Player p, int unitTypeId)
    {
        var levels = p.profile.planet.unitsLevels;
        return data.GetUnit(unitTypeId, levels != null && levels.Length > unitTypeId ? levels[unitTypeId] : 1);
    }

    /// <summary>A value of the game data's common table (a price, a cooldown, a limit), as the client reads it.</summary>
    internal float Common(string name)
    {
        return data.GetCommonData(name);
    }
}

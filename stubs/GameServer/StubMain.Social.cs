// The main stand-in's part for tops, clans, the troops and the inbox (see StubMain.cs): a join request goes to the
// clan's chat, a troop donation to the requester's castle, an inbox post waits for its recipient's next login.
using System.Collections.Generic;
using System.Linq;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.utils;

partial class StubMain
{
    // The clans' season ends a week after the stand-in starts.
    internal readonly int seasonEnd = GameServer.Now() + 7 * 86400;
    // From the game data: the clan's price in gold, the troop request's cooldown (seconds) and its price in gems, the
    // donations a request takes; the castle's capacity by level; a unit's space and donation reward by type * 100 + level.
    internal int clanPrice, troopsCooldown, troopsCooldownGems, donateLimit;
    readonly Dictionary<int, int> castleCapacity = new Dictionary<int, int>();
    internal readonly Dictionary<int, int> unitSpace = new Dictionary<int, int>(), unitReward = new Dictionary<int, int>();
    // Each recipient's inbox, oldest first.
    readonly Dictionary<int, List<ChatMessageItem>> inboxes = new Dictionary<int, List<ChatMessageItem>>();

    void Social(string dataFile)
    {
        LoadSocial(dataFile);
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
        int capacity;
        return castle != null && castleCapacity.TryGetValue(castle.buildingLevel, out capacity) ? capacity : 0;
    }

    /// <summary>A unit's key in unitSpace and unitReward at the player's level of it (1 if he has none), as the client reads it.</summary>
    internal static int UnitKey(Player p, int unitTypeId)
    {
        var levels = p.profile.planet.unitsLevels;
        return unitTypeId * 100 + (levels != null && levels.Length > unitTypeId ? levels[unitTypeId] : 1);
    }

    void LoadSocial(string path)
    {
        if (path == null || !System.IO.File.Exists(path)) return;
        using (var doc = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(path)))
        {
            var root = doc.RootElement;
            foreach (var e in Table(root, "CommonData"))
            {
                if (Str(e, "Name") == "ClanCreatePriceGold") clanPrice = Int(e, "Value");
                if (Str(e, "Name") == "ClanTroopsRequestCooldownM") troopsCooldown = Int(e, "Value") * 60;
                if (Str(e, "Name") == "ClanTroopsRequestCooldownGems") troopsCooldownGems = Int(e, "Value");
                if (Str(e, "Name") == "ChatTroopsDonateLimit") donateLimit = Int(e, "Value");
            }
            foreach (var e in Table(root, "ArmyBuildingData"))
                if (PlanetHelper.GetUniqueBuildingId((short)Int(e, "TypeID"), 3) == BuildingType.ClanCastle.BuildingTypeId) castleCapacity[Int(e, "Level")] = Int(e, "TroopCapacity");
            foreach (var e in Table(root, "UnitData"))
            {
                unitSpace[Int(e, "TypeID") * 100 + Int(e, "Level")] = Int(e, "BarracksSpace");
                unitReward[Int(e, "TypeID") * 100 + Int(e, "Level")] = Int(e, "ClanDonateReward");
            }
        }
    }
}

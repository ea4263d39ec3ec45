// The main stand-in's missions (part of stubs/GameServer): the game data has no table for them, so the stand-in keeps a
// small one of its own: each mission a planet of the game data's buildings with a chest on its town hall and no boss.
// Each player's stars, attempts and chests are kept per mission; a won mission earns its chest (status 1) and each new
// star gives experience; an earned chest opens once (status 2) and its gems go to the player.
using System.Collections.Generic;
using System.Linq;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.mission;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.settings;

partial class StubMain
{
    const short CHEST_CLOSED = 0, CHEST_EARNED = 1, CHEST_OPENED = 2;
    const int EXPERIENCE_PER_STAR = 10, CHEST_TYPE = 1, CHEST_GEMS = 10;

    // By mission id: its name and its buildings as { sector, category, type, level }.
    static readonly Dictionary<int, KeyValuePair<string, int[][]>> missionTable = new Dictionary<int, KeyValuePair<string, int[][]>>
    {
        { 1, new KeyValuePair<string, int[][]>("Outpost", new[] { new[] { 0, 1, 0, 1 }, new[] { 3, 1, 1, 1 } }) },
        { 2, new KeyValuePair<string, int[][]>("Farmstead", new[] { new[] { 0, 1, 0, 1 }, new[] { 2, 1, 6, 1 }, new[] { 5, 1, 2, 1 } }) },
        { 3, new KeyValuePair<string, int[][]>("Watchpost", new[] { new[] { 0, 1, 0, 2 }, new[] { 2, 2, 1, 1 }, new[] { 4, 1, 1, 2 } }) },
    };

    // Each player's missions by id, and the mission his last StartMission began.
    readonly Dictionary<Player, Dictionary<int, MissionMeta>> missionMetas = new Dictionary<Player, Dictionary<int, MissionMeta>>();
    readonly Dictionary<Player, int> startedMissions = new Dictionary<Player, int>();

    void Missions()
    {
        R<GetMissions>((p, m) => new GetMissionsResponse { missions = MissionsOf(p).Values.ToArray() });
        R<StartMission>((p, m) =>
        {
            MissionMeta meta;
            if (!MissionsOf(p).TryGetValue(m.missionId, out meta)) return Reply(m, ERR_ARGUMENT);
            meta.attempt++;
            startedMissions[p] = m.missionId;
            var mission = missionTable[m.missionId];
            return new StartMissionResponse
            {
                battleId = nextBattleId++,
                mission = new MissionPlanetStructure { stringId = m.missionId.ToString(), name = mission.Key, profileId = m.missionId, planet = MissionPlanet(mission.Value), bossId = -1 }
            };
        });
        R<AttackResultMission>((p, m) =>
        {
            MissionMeta meta;
            int started;
            if (!MissionsOf(p).TryGetValue(m.missionId, out meta) || !startedMissions.TryGetValue(p, out started) || started != m.missionId) return Reply(m, ERR_ARGUMENT);
            startedMissions.Remove(p);
            int stars = m.attackResult == null ? 0 : m.attackResult.starsCount;
            var reply = new AttackResultMissionResponse { grantedChests = new int[0], awards = new GenericAwardStructure[0] };
            if (stars > meta.stars)
            {
                // The client adds an experience award (kind 2) to the profile as it reads it.
                int experience = (stars - meta.stars) * EXPERIENCE_PER_STAR;
                p.profile.experience += experience;
                reply.awards = new[] { new GenericAwardStructure { awardKind = 2, count = experience } };
                meta.stars = stars;
            }
            if (stars > 0)
            {
                meta.passed = true;
                var chests = meta.chests.Where(c => c.chestStatus == CHEST_CLOSED).ToArray();
                foreach (var c in chests) c.chestStatus = CHEST_EARNED;
                reply.grantedChests = chests.Select(c => c.chestId).ToArray();
            }
            return reply;
        });
        R<OpenMissionChest>((p, m) =>
        {
            MissionMeta meta;
            var chest = MissionsOf(p).TryGetValue(m.missionId, out meta) ? meta.chests.FirstOrDefault(c => c.chestId == m.chestId && c.chestStatus == CHEST_EARNED) : null;
            if (chest == null) return Reply(m, ERR_ARGUMENT);
            chest.chestStatus = CHEST_OPENED;
            // The chest's gems: the client adds them to the profile as it shows the chest.
            var opened = new Chest { chestTypeId = chest.chestId, townhallLevel = 1, resources = new int[7], unitCards = new int[0], spellCards = new int[0], weaponCards = new int[0], gems = CHEST_GEMS };
            p.profile.gem += opened.gems;
            return new OpenMissionChestResponse { chest = opened };
        });
    }

    Dictionary<int, MissionMeta> MissionsOf(Player p)
    {
        Dictionary<int, MissionMeta> metas;
        if (!missionMetas.TryGetValue(p, out metas))
        {
            metas = missionTable.Keys.ToDictionary(id => id, id => new MissionMeta
            {
                id = id, chests = new[] { new ChestInfo { layer = 0, sectorId = 0, chestId = CHEST_TYPE, chestStatus = CHEST_CLOSED } }
            });
            missionMetas[p] = metas;
        }
        return metas;
    }

    /// <summary>A mission's planet, made as a new player's is: all sectors and their island places, its buildings on theirs,
    /// the chest on the town hall.</summary>
    Planet MissionPlanet(int[][] buildings)
    {
        var sectors = new Sector[Settings.NUM_SECTORS];
        for (int i = 0; i < sectors.Length; i++) sectors[i] = new Sector { id = (byte)i, buildingId = -1 };
        foreach (var b in buildings)
        {
            sectors[b[0]].categoryId = (byte)b[1]; sectors[b[0]].buildingId = (short)b[2]; sectors[b[0]].buildingLevel = (byte)b[3];
        }
        return new Planet
        {
            sectors = sectors, weaponsLevels = new byte[weaponCount], islandsLayer1 = new Sector[sectors.Length], undergroundBuildings = new Sector[0],
            workers = new[] { new Worker { layer = byte.MaxValue } }, battleDecks = new[] { new BattleDeck { id = 0, items = new DeckItem[0] } },
            chests = new[] { new ChestInfo { layer = 0, sectorId = 0, chestId = CHEST_TYPE, chestStatus = CHEST_CLOSED } }
        };
    }
}

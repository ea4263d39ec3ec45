/*
 * Holds a battle replay: lists of recorded actions, the defender and attacker profiles, the end
 * frame and the seed, all exposed through IReplayStructure. An instance is built in one of three
 * ways. It can start empty with a fresh TestId, load a test id's JSON file through Load, or copy
 * unit drops, spell uses, profiles, end frame and seed from a server RequestBattleInfoResponse.
 * Add methods append to the lists, and Get methods return arrays copied from them, so resizing or
 * replacing entries in a returned array leaves the lists unchanged.
 */
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using LitJson;
using UnityEngine;
namespace ru.albevex.orbix.test
{
    public class ReplayStructure : IReplayStructure
    {
        /// <summary>
        /// These public lists are the JSON shape that LitJson reads in Load, and Load replaces them
        /// outright rather than appending to them.
        /// </summary>
        public List<SaveAddGenerator> addGenerators = new List<SaveAddGenerator>();
        public List<SaveBuildIsland> islandBuilds = new List<SaveBuildIsland>();
        public List<SaveBuildDefenceBuilding> defenceBuildingBuilds = new List<SaveBuildDefenceBuilding>();
        public List<SaveUnitDrop> unitDrops = new List<SaveUnitDrop>();
        public List<SaveSpellUse> spellUses = new List<SaveSpellUse>();
        public UserProfileStructure defenderPlanet;
        public SimpleProfileStructure attackerStructure;
        public List<SavePvpUser> PvpUser;

        public ReplayStructure()
        {
            TestId = GetNextTestId();
        }

        /// <summary>
        /// Loads at once, so Replay{testId}.txt must already exist at the save path, or
        /// File.ReadAllText throws.
        /// </summary>
        public ReplayStructure(int testId)
        {
            TestId = testId;
            Load();
        }

        /// <summary>
        /// Only the end frame, seed, unit drops, spell uses and both profiles come from the server;
        /// the other lists and counters keep their defaults.
        /// </summary>
        public ReplayStructure(RequestBattleInfoResponse serverStructure)
        {
            FrameEndButtle = serverStructure.attackResultPVPStructure.endBattleFrame;
            Seed = serverStructure.attackResultPVPStructure.seed;
            // Each server drop maps field by field: x and y become PosX and PosY, and unitTypeId
            // becomes id, while time and isEnemy stay 0.
            foreach (var item in serverStructure.attackResultPVPStructure.unitDrops)
            {
                AddUnitDrops(new SaveUnitDrop()
                {
                    PosX = item.x, PosY = item.y, level = item.level, id = item.unitTypeId, frame = item.frame
                });
            }

            // Spell uses map the same way, except that id comes from typeId.
            foreach (var item in serverStructure.attackResultPVPStructure.spellUsed)
            {
                AddSpellUses(new SaveSpellUse()
                {
                    PosX = item.x, PosY = item.y, level = item.level, id = item.typeId, frame = item.frame
                });
            }

            defenderPlanet = serverStructure.userProfileStructure;
            attackerStructure = serverStructure.attackerProfileStructure;
        }

        public int LeftUnits { get; set; }
        public int DamageBuildingsHP { get; set; }
        public int StartBuildingsHP { get; set; }
        public int FrameEndButtle { get; set; }
        public int Seed { get; set; }
        public int PvpPalyerCount { get; set; }
        public int IsPvp { get; set; }
        public int TestId { get; set; }

        /// <summary>
        /// Counts every asset Resources.LoadAll finds under TestData: with three assets there, the
        /// id is 3 and the save path ends in Replay3.txt.
        /// </summary>
        private int GetNextTestId()
        {
            var files = Resources.LoadAll("TestData");
            return files.Length;
        }

        /// <summary>
        /// The file name comes from TestId, so TestId must be set before Load uses this path.
        /// </summary>
        private string GetSavePath()
        {
            return Application.dataPath + string.Format("/resources/TestData/Replay{0}.txt", TestId);
        }

        public SimpleProfileStructure GetAttackerProfile()
        {
            return attackerStructure;
        }

        public UserProfileStructure GetDefenderPlanet()
        {
            return defenderPlanet;
        }

        public void SetDefenderPlanet(UserProfileStructure planet)
        {
            defenderPlanet = planet;
        }

        public void AddGenerator(SaveAddGenerator saveAddGenerator)
        {
            addGenerators.Add(saveAddGenerator);
        }

        public void AddBuildIsland(SaveBuildIsland saveBuildIsland)
        {
            islandBuilds.Add(saveBuildIsland);
        }

        public void AddBuildDefenceBuilding(SaveBuildDefenceBuilding saveBuildDefenceBuilding)
        {
            defenceBuildingBuilds.Add(saveBuildDefenceBuilding);
        }

        public void AddUnitDrops(SaveUnitDrop saveUnitDrop)
        {
            unitDrops.Add(saveUnitDrop);
        }

        public void AddSpellUses(SaveSpellUse saveSpellUse)
        {
            spellUses.Add(saveSpellUse);
        }

        /// <summary>
        /// ToArray copies the list, but the elements are the same objects, so editing a field of a
        /// returned entry changes the stored entry.
        /// </summary>
        public SaveAddGenerator[] GetAddGenerator()
        {
            return addGenerators.ToArray();
        }

        public SaveBuildIsland[] GetBuildIsland()
        {
            return islandBuilds.ToArray();
        }

        public SaveBuildDefenceBuilding[] GetBuildDefenceBuilding()
        {
            return defenceBuildingBuilds.ToArray();
        }

        public SaveUnitDrop[] GetUnitDrop()
        {
            return unitDrops.ToArray();
        }

        public SaveSpellUse[] GetSpellUse()
        {
            return spellUses.ToArray();
        }

        /// <summary>
        /// Deserializes into a second ReplayStructure and copies its members across; TestId is not
        /// copied, so this instance keeps the id it was loaded with.
        /// </summary>
        public void Load()
        {
            var dataAsJson = System.IO.File.ReadAllText(GetSavePath());
            ReplayStructure loadedData = JsonMapper.ToObject<ReplayStructure>(dataAsJson);
            PvpUser = loadedData.PvpUser;
            PvpPalyerCount = loadedData.PvpPalyerCount;
            addGenerators = loadedData.addGenerators;
            islandBuilds = loadedData.islandBuilds;
            defenceBuildingBuilds = loadedData.defenceBuildingBuilds;
            unitDrops = loadedData.unitDrops;
            spellUses = loadedData.spellUses;
            defenderPlanet = loadedData.defenderPlanet;
            attackerStructure = loadedData.attackerStructure;
            FrameEndButtle = loadedData.FrameEndButtle;
            DamageBuildingsHP = loadedData.DamageBuildingsHP;
            StartBuildingsHP = loadedData.StartBuildingsHP;
            LeftUnits = loadedData.LeftUnits;
            Seed = loadedData.Seed;
            IsPvp = loadedData.IsPvp;
        }

        public void Save()
        {
        }

        public void SetPvpUser(List<SavePvpUser> pvpUser)
        {
            PvpUser = pvpUser;
        }

        /// <summary>
        /// PvpUser starts null, so SetPvpUser or a Load whose file has PvpUser must come first.
        /// </summary>
        public SavePvpUser[] GetPvpUser()
        {
            return PvpUser.ToArray();
        }
    }
}

/*
 * Keeps the player's spell card counts and three spell deck slots, and decides when the alchemist
 * building should show its card tooltip. Init resets every deck slot to empty (Id -1) and copies
 * the card counts from the planet structure, indexed by spell id. An upgrade sends a message,
 * deducts the research card cost and raises the spell's level in the profile. The tooltip check
 * runs after a planet loads in Building state and whenever cards are gained. It first looks for an
 * empty deck slot that some spell could fill, and then for any spell ready to upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.structures;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.data;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class SpellDeckManager:ISpellDeckManager1, IInitialize
    {
        [Inject]
        public IUserProfileManager UserProfileManager { private get; set; }

        [Inject]
        public IGameDataManager GameDataManager { private get; set; }

        [Inject]
        public IConnection MainConnection { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        /// <summary>
        /// Three slots keyed 0 to 2; an Id of -1 marks an empty slot.
        /// </summary>
        private Dictionary<int, world.data.DeckItem> deckSpells = new Dictionary<int, world.data.DeckItem>();

        /// <summary>
        /// Keys are the indexes of the planet's spellsCardCounts array. Ids that are not present
        /// are rejected by AddSpellCard and SetSpellCard.
        /// </summary>
        private Dictionary<int, int> spellsCardCount = new Dictionary<int, int>();

        private model.IUserPlanet Planet
        {
            get { return UserProfileManager.GetProfile().Planet; }
        }
        public SpellData GetSpellData(int spellId)
        {
            int[] levelMap = UserProfileManager.GetSpellsLevelMap();
            // The level map is indexed by spell id.
            int level = levelMap[spellId];

            return GameDataManager.GetSpell(spellId, level);
        }

        public void OnInject()
        {
            GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
        }

        void OnDestroy()
        {
            GameManager.OnAfterPlanetLoaded -= OnAfterPlanetLoaded;
        }

        void OnAfterPlanetLoaded()
        {
            if (GameManager.GetCurrentState() == GameState.Building)
            {
                CheckSpellsCardTooltip();
            }
        }

        public void Init(Planet structure)
        {
            deckSpells = new Dictionary<int, world.data.DeckItem>();
            for (int index = 0; index < 3; index++)
            {
                deckSpells[index] = new world.data.DeckItem()
                {
                    Id = -1,
                    Count = 0,
                    Index = index,
                };
            }

            spellsCardCount = new Dictionary<int, int>();
            if (structure.spellsCardCounts != null)
            {
                for (int i = 0; i < structure.spellsCardCounts.Length; i++)
                {
                    spellsCardCount[i] = structure.spellsCardCounts[i];
                }
            }
        }

        public int GetSpellCardCount(int id)
        {
            if (!spellsCardCount.ContainsKey(id))
            {
                return 0;
            }

            return spellsCardCount[id];
        }

        public int[] GetSpellCardCounts()
        {
            // The array is sized by the entry count, so the keys must be 0 to n-1, as Init
            // produces them. For example, counts {2, 0, 5} give back the same array.
            var arr = new int[spellsCardCount.Count];
            foreach (KeyValuePair<int,int> atr in spellsCardCount)
            {
                arr[atr.Key] = atr.Value;
            }
            return arr;
        }

        public void AddSpellCard(int id, int count)
        {
            // Unknown ids and changes that would drop the count below zero are logged and ignored.
            // For example, a count of 3 with a change of -5 leaves 3.
            if (!spellsCardCount.ContainsKey(id) || (spellsCardCount[id] + count) < 0)
            {
                Debug.LogError("invalid count spell card for id = " + id);
                return;
            }

            spellsCardCount[id] += count;

            // Only gains trigger the upgrade tooltip check; deductions from upgrades do not.
            if (count > 0)
            {
                SpellData unitData = GetSpellData(id);
                CheckSpellCardTooltip(unitData);
            }
        }

        public void SetSpellCard(int id, int count)
        {
            if (!spellsCardCount.ContainsKey(id))
            {
                Debug.LogError("invalid count spell card for id = " + id);
                return;
            }

            spellsCardCount[id] = count;
        }

        public List<world.data.DeckItem> GetCurrentDeckSpells()
        {
            return deckSpells.Values.ToList();
        }

        public void RemoveSpell(int slotId)
        {
        }

        public void ChangeSpellSlot(int slotId, int spellId)
        {
        }

        public bool UseingInDeckSpell(int id)
        {
            foreach (var deckSpell in deckSpells.Values)
            {
                if (deckSpell.Id == id)
                    return true;
            }

            return false;
        }

        public int GetAlchimestLevel()
        {
            IBuilding alchemist = Planet.GetBuilding(BuildingType.Alchemist);
            if (alchemist != null)
            {
                return alchemist.Level();
            }

            return 0;
        }

        public void UpgradeSpell(int spellId)
        {
            MainConnection.SendMessage(new UpgradeSpell()
            {
                itemId = (byte)spellId,
            });

            int[] levelMap = UserProfileManager.GetSpellsLevelMap();
            // The card cost comes from the next level's data, falling back to the current level
            // when no next level exists. At level 2, the cost is the level-3 ResearchCardCount.
            var spell = GameDataManager.GetSpell(spellId, levelMap[spellId] + 1);
            if (spell == null)
            {
                spell = GameDataManager.GetSpell(spellId, levelMap[spellId]);
            }
            // The cards are deducted and the level raised locally right after sending, without
            // waiting for a reply.
            AddSpellCard(spellId, -spell.ResearchCardCount);
            UserProfileManager.AddSpellLevel(spellId);
        }

        public void CheckSpellsCardTooltip()
        {
            // If the deck check shows the tooltip, the per-spell checks are skipped. The loop
            // below also stops at the first spell that shows it.
            if (CheckDeckSpellsCardTooltip())
            {
                return;
            }

            List<SpellData> spellDatas = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap());
            for (int i = 0; i < spellDatas.Count; i++)
            {
                if (CheckSpellCardTooltip(spellDatas[i]))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true and shows the tooltip only when the deck has an empty slot and some spell
        /// outside the deck is unlocked. Unlocked means the town hall is at or above the spell's
        /// level-1 minimum and the spell either has cards or is above level 1.
        /// </summary>
        protected bool CheckDeckSpellsCardTooltip()
        {
            if (!deckSpells.Any(deckSpell => deckSpell.Value.Id < 0))
            {
                return false;
            }

            bool allComplited = true;
           
            foreach (var spellData in GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap()))
            {
                if (deckSpells.Values.ToList().FindIndex(item => item.Id == spellData.TypeID) == -1)
                {
                    if (UserProfileManager.Townhall.GetLevel() >= GameDataManager.GetSpell(spellData.TypeID, 1).MinTHLevel)
                    {
                        if (GetSpellCardCount(spellData.TypeID) > 0 || spellData.Level > 1)
                        {
                            allComplited = false;
                            break;
                        }
                    }
                }
            }

            if (allComplited)
            {
                return false;
            }

            ShowCardTooltip();

            return true;
        }

        protected void ShowCardTooltip()
        {
            IBuilding alchemist = Planet.GetBuilding(BuildingType.Alchemist);
            if (alchemist != null)
            {
                ((AlchemistBuilding)alchemist).ShowCardTooltip();
            }
        }

        public bool CheckSpellCardTooltip(SpellData spellData)
        {
            if (IsUnitValidForUpdate(spellData))
            {
                ShowCardTooltip();
                return true;
            }

            return false;
        }

        /// <summary>
        /// A spell can be upgraded when a next level exists, its card count covers that level's
        /// research cards, and the alchemist level meets the researcher level. The stored amount of
        /// the cost's first resource must also cover the price.
        /// </summary>
        public bool IsUnitValidForUpdate(SpellData spellData)
        {
            SpellData spellDataNew = GameDataManager.GetSpell(spellData.TypeID, spellData.Level + 1);

            if (spellDataNew == null)
            {
                return false;
            }

            if (GetSpellCardCount(spellData.TypeID) < spellDataNew.ResearchCardCount)
            {
                return false;
            }

            if (GetAlchimestLevel() < spellDataNew.ResearcherLevel)
            {
                return false;
            }

            ResourceMap rm = ResourceMap.StringToResourceMap(spellDataNew.ResearchCost);
            // Only the first entry of the research cost map is compared with the stored resources.
            KeyValuePair<ResourceType, int> item = rm.First();

            if (item.Value > UserProfileManager.GetStored()[item.Key])
            {
                return false;
            }

            return true;
        }
    }
}

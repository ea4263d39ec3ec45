/*
 * Keeps the player's seven-slot battle deck and the per-item research card counts for units,
 * spells, weapons and islands, and sends deck and upgrade changes to the server. After injection
 * it listens for the planet-loaded event, and in the building or visit state it fills free deck
 * slots and then initialises the matching cards window. Init must run with the planet structure
 * before other calls, because it builds the deck slots and the card-count dictionaries that
 * lookups, validity checks and upgrades all read. Each upgrade sends its server message first,
 * then deducts cards locally and raises the stored level in the user profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.managers
{
    /// <summary>
    /// Deck entries carry an integer Type code: 0 unit, 1 spell, 2 weapon, 3 island. Slots are
    /// reused in place by flipping IsEmpty rather than by removing list entries, so a slot's index
    /// stays stable while cards come and go.
    /// </summary>
    public class BattleDeckManager : IBattleDeckManager, IoC.IInitialize
    {
        /// <summary>
        /// Slot order matters: GetFreeSlot returns the lowest empty index, and SendUpdateDeck
        /// transmits only the slots before the first empty one.
        /// </summary>
        public List<BattleDeckItem> deckItems = new List<BattleDeckItem>();


        /// <summary>
        /// Key is the position in the planet's unitsCardCounts array and value is the number of
        /// research cards held; the spell and weapon dictionaries below follow the same scheme.
        /// </summary>
        private Dictionary<int, int> unitsCardCount = new Dictionary<int, int>();

        private Dictionary<int, int> spellsCardCount = new Dictionary<int, int>();

        private Dictionary<int, int> weaponCardCount = new Dictionary<int, int>();

        private ICooldownItem pendingRequestUnitCooldown;

        private int pendingRequestUnitId;

        private int pendingRequestUnitCount;

        /// <summary>
        /// Also written as a literal 7 in SendUpdateDeck, so both places must change together.
        /// </summary>
        public const int COUNT_DECK_ITEMS = 7;

        /// <summary>
        /// The unit and spell defaults are used only by GetDefUnitSpellsCount; 4 + 3 equals the
        /// seven slots.
        /// </summary>
        protected const int COUNT_DECK_UNIT_ITEMS = 4;

        protected const int COUNT_DECK_SPELL_ITEMS = 3;

        /// <summary>
        /// Islands have no per-type id, so a single counter stands in for a dictionary here.
        /// </summary>
        private int islandCardCount = 0;

        [IoC.Inject]
        public IUserProfileManager UserProfileManager { private get; set; }

        [IoC.Inject]
        public IGameDataManager GameDataManager { private get; set; }

        [IoC.Inject]
        public IConnection MainConnection { private get; set; }

        [IoC.Inject]
        public ICooldownManager CooldownManager { private get; set; }

        [IoC.Inject]
        public IGameManager GameManager { private get; set; }

        [IoC.Inject]
        public IActionManager ActionManager { protected get; set; }

        /// <summary>
        /// Resolved through the profile on every access, so building-level lookups always read the
        /// currently loaded planet.
        /// </summary>
        private IUserPlanet Planet
        {
            get { return this.UserProfileManager.GetProfile().Planet; }
        }

        public void OnInject()
        {
            // Registers for every planet load; OnDestroy removes the same handler.
            this.GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
        }

        void OnDestroy()
        {
            // Removes the handler added in OnInject so the game manager stops calling back into
            // this instance.
            this.GameManager.OnAfterPlanetLoaded -= OnAfterPlanetLoaded;
        }

        /// <summary>
        /// The two branches do the same thing for different states: auto-fill the deck, then
        /// initialise the building or the visit cards window. Any exception from SetDeckItems is
        /// caught, so the window is initialised even when filling fails.
        /// </summary>
        void OnAfterPlanetLoaded()
        {
            if (this.GameManager.GetCurrentState() == GameState.Building)
            {
                try
                {
                    SetDeckItems();
                }
                catch (Exception e)
                {

                }

                RootModel.instance.rootContext.WindowBattleCards.Init(true);
            }

            if (this.GameManager.GetCurrentState() == GameState.Visit)
            {
                try
                {
                    SetDeckItems();
                }
                catch (Exception e)
                {

                }

                RootModel.instance.rootContext.VisitBattleCards.Init(true);
            }
        }

        /// <summary>
        /// Only the first server deck is read. Example: 5 items fill slots 0 to 4 and slots 5 and 6
        /// become empty; items past the seventh are ignored. The list is cleared only in the first
        /// branch; the fallback branch appends seven empty slots to whatever the list already
        /// holds.
        /// </summary>
        public void Init(Planet structure)
        {
            if (structure.battleDecks != null && structure.battleDecks.Length > 0)
            {
                deckItems.Clear();

                var items = structure.battleDecks[0].items;

                for (int i = 0; i < COUNT_DECK_ITEMS; i++)
                {
                    if (i < items.Count())
                    {
                        this.deckItems.Add(new BattleDeckItem()
                        {
                            TypeId = items[i].getTypeId(),
                            Type = items[i].getDeckType(),
                            IsEmpty = false
                        });
                    }
                    else
                    {
                        this.deckItems.Add(new BattleDeckItem()
                        {
                            IsEmpty = true
                        });
                    }
                }
            }
            else
            {
                for (int i = 0; i < COUNT_DECK_ITEMS; i++)
                {
                    this.deckItems.Add(new BattleDeckItem()
                    {
                        IsEmpty = true
                    });
                }
            }



            // Card counts are rebuilt whether or not the structure carried a deck.
            InitCardCount(structure);
        }

        protected void InitCardCount(Planet structure)
        {
            InitUnitCardCount(structure);
            InitSpellCardCount(structure);
            InitWeaponCardCount(structure);
            InitIslandCardCount(structure);
        }

        protected void InitUnitCardCount(Planet structure)
        {
            // A new dictionary replaces the old one, so counts from a previous load are dropped. A
            // null array leaves it empty, and then GetUnitCardCount returns 0 for every id and
            // AddUnitCard rejects every id.
            this.unitsCardCount = new Dictionary<int, int>();
            if (structure.unitsCardCounts != null)
            {
                for (int i = 0; i < structure.unitsCardCounts.Length; i++)
                {
                    this.unitsCardCount[i] = structure.unitsCardCounts[i];
                }
            }
        }

        protected void InitSpellCardCount(Planet structure)
        {
            this.spellsCardCount = new Dictionary<int, int>();
            if (structure.spellsCardCounts != null)
            {
                for (int i = 0; i < structure.spellsCardCounts.Length; i++)
                {
                    this.spellsCardCount[i] = structure.spellsCardCounts[i];
                }
            }
        }

        protected void InitWeaponCardCount(Planet structure)
        {
            this.weaponCardCount = new Dictionary<int, int>();
            if (structure.weaponsCardCounts != null)
            {
                for (int i = 0; i < structure.weaponsCardCounts.Length; i++)
                {
                    this.weaponCardCount[i] = structure.weaponsCardCounts[i];
                }
            }
        }

        protected void InitIslandCardCount(Planet structure)
        {
            // A plain copy of the single island counter, with no null or range check.
            this.islandCardCount = structure.islandsCardCount;
        }

        /// <summary>
        /// Очищает колоду
        /// </summary>

        public void ClearDeck()
        {
            // Only IsEmpty is reset; TypeId and Type keep their old values but are ignored by
            // lookups because they filter on IsEmpty. Needs at least seven entries, as Init
            // creates, and sends nothing to the server.
            for (int i = 0; i < COUNT_DECK_ITEMS; i++)
            {
                deckItems[i].IsEmpty = true;
            }
        }

        /// <summary>
        /// Проверяет колоду и добавляет все возможные карты.
        /// </summary>
        public void SetDeckItems()
        {
            // A full deck returns at once, so no message is sent.
            if (GetFreeSlot() == -1)
            {
                return;
            }

            bool isAdd = false;
            // Candidates are units not already in slot type 0 and passing IsValidForUse, so locked
            // or unowned level-1 units are skipped.
            var faces = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap()).FindAll(data => !IsInDeck(data.TypeID, 0) && IsValidForUse(data));
            // Sorted by MinTHLevel, then by TypeID. Example: A(TH 3, id 5), B(TH 1, id 9), C(TH 1,
            // id 2) gives C, B, A.
            faces.Sort((a, b) => a.MinTHLevel == b.MinTHLevel ? a.TypeID.CompareTo(b.TypeID) : a.MinTHLevel.CompareTo(b.MinTHLevel));

            for (int i = 0; i < faces.Count; i++)
            {
                // The free slot is looked up on every pass because each AddCard fills one. When
                // the deck fills partway through, the update is sent and the method returns, so
                // spells get no slots.
                int slot = GetFreeSlot();
                if (slot == -1)
                {
                    SendUpdateDeck();
                    return;
                }
                else
                {
                    // Re-checked after earlier additions; each candidate has a distinct TypeID, so
                    // IsInDeck still reports it absent.
                    if (IsValidForUse(faces[i]))
                    {
                        isAdd = true;
                        // Passing false defers the server message so the whole fill is sent as one
                        // update.
                        AddCard(slot, faces[i].TypeID, 0, false);
                    }
                }
            }

            // Spells are handled only after all units, so units take priority. Example: 4 free
            // slots, 2 eligible units and 5 spells give two units, two spells, and a send when the
            // third spell finds no slot.
            var spells = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap()).FindAll(data => !IsInDeck(data.TypeID, 1) && IsValidForUse(data));
            spells.Sort((a, b) => a.MinTHLevel == b.MinTHLevel ? a.TypeID.CompareTo(b.TypeID) : a.MinTHLevel.CompareTo(b.MinTHLevel));

            for (int i = 0; i < spells.Count; i++)
            {
                int slot = GetFreeSlot();
                if (slot == -1)
                {
                    SendUpdateDeck();
                    return;
                }
                else
                {
                    if (IsValidForUse(spells[i]))
                    {
                        isAdd = true;
                        AddCard(slot, spells[i].TypeID, 1, false);
                    }
                }
            }

            // Reached only when the deck did not fill; nothing is sent if no card was added.
            if (isAdd)
            {
                SendUpdateDeck();
            }
        }

        protected int GetUnitsCount()
        {
            return GetTypeCount(0);
        }
        protected int GetSpellCount()
        {
            return GetTypeCount(1);
        }
        protected int GetWeaponCount()
        {
            return GetTypeCount(2);
        }

        /// <summary>
        /// Counts occupied slots whose Type matches; empty slots are skipped even if they still
        /// hold an old Type.
        /// </summary>
        protected int GetTypeCount(int type)
        {
            int count = 0;
            for (int i = 0; i < deckItems.Count; i++)
            {
                if (!deckItems[i].IsEmpty && deckItems[i].Type == type)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Возвращает все доступные для установки юниты
        /// </summary>
        protected List<UnitData> GetUnitsToUse()
        {
            // Same order as SetDeckItems, so lists built here match the auto-fill order. Units
            // already in the deck fail IsValidForUse and are left out.
            var list = new List<UnitData>();
            var faces = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap());
            faces.Sort((a, b) => a.MinTHLevel == b.MinTHLevel ? a.TypeID.CompareTo(b.TypeID) : a.MinTHLevel.CompareTo(b.MinTHLevel));
            for (int i = 0; i < faces.Count; i++)
            {
                if (IsValidForUse(faces[i]))
                {
                    list.Add(faces[i]);
                }
            }
            return list;
        }



        /// <summary>
        /// Возвращает максимальное количетсво карт в колоде
        /// </summary>
        public int GetSlotsCount()
        {
            return COUNT_DECK_ITEMS;
        }

        /// <summary>
        /// Returns two entries, units then spells; weaponCount does not change the result. When
        /// unitCount + spellCount is at most 7, both are kept: (3, 2) gives [3, 2]. Otherwise, if
        /// either side is under its default, that side is kept and the other takes the rest of the
        /// seven slots: (2, 9) gives [2, 5] and (10, 1) gives [6, 1]. If neither side is short, the
        /// defaults [4, 2] are returned.
        /// </summary>
        protected int[] GetDefUnitSpellsCount(int unitCount, int spellCount, int weaponCount)
        {
            var countUnits = COUNT_DECK_UNIT_ITEMS;
            var countSpells = 2;
            var countWeapon = 1;

            if (unitCount + spellCount <= COUNT_DECK_ITEMS)
            {
                countUnits = unitCount;
                countSpells = spellCount;
            }
            else if (unitCount < countUnits || spellCount < countSpells)
            {
                if (unitCount < countUnits)
                {
                    countUnits = unitCount;
                    countSpells = COUNT_DECK_ITEMS - unitCount;
                }
                else
                {
                    countUnits = COUNT_DECK_ITEMS - spellCount;
                    countSpells = spellCount;
                }
            }
            return new int[] { countUnits, countSpells };
        }

        public List<BattleDeckItem> GetItems()
        {
            // Returns the live list, so changes by callers alter the manager's own deck.
            return deckItems;
        }

        public List<BattleDeckItem> GetUnits()
        {
            // FindAll builds a new list, but its items are the same objects held in the deck.
            return deckItems.FindAll(item => item.Type == 0 && !item.IsEmpty);
        }

        public List<BattleDeckItem> GetSpells()
        {
            return deckItems.FindAll(item => item.Type == 1 && !item.IsEmpty);
        }

        public List<BattleDeckItem> GetWeapons()
        {
            return deckItems.FindAll(item => item.Type == 2 && !item.IsEmpty);
        }

        public bool IsInDeck(int typeId, int type)
        {
            return (GetDeckIndex(typeId, type) != -1);
        }

        public int GetDeckIndex(int typeId, int type)
        {
            // Matches only occupied slots, so a cleared slot that still holds the same TypeId and
            // Type is not found.
            return deckItems.FindIndex(item => item.TypeId == typeId && item.Type == type && !item.IsEmpty);
        }

        public int GetFreeSlot()
        {
            // Lowest empty index, or -1 when every slot is occupied.
            return deckItems.FindIndex(item => item.IsEmpty == true);
        }

        public void AddCard(int index, int typeId, int type, bool sendUpdateDeck = true)
        {
            // A card of the same TypeId and Type already in any occupied slot is logged and
            // refused, with nothing sent.
            if (IsInDeck(typeId, type))
            {
                Debug.LogError("Повторное добавление карты typeId" + typeId + " type " + type);
                return;
            }
           

            // The target slot is overwritten whether or not it was empty; an index outside the
            // list throws from the indexer.
            deckItems[index].TypeId = typeId;
            deckItems[index].IsEmpty = false;
            deckItems[index].Type = type;

            if (sendUpdateDeck)
            {
                SendUpdateDeck();
            }
        }

        protected void SendUpdateDeck()
        {
            var free = GetFreeSlot();
            // -1 means the deck is full, so all seven slots are sent. Otherwise only the slots
            // before the first empty one go out. Example: slots 0 to 2 filled, 3 empty and 4
            // filled sends three items, and slot 4 is not sent.
            free = free == -1 ? 7 : free;
            var deck = new generated.com.albevex.orbix.messages.structures.DeckItem[free];
            for (int i = 0; i < free; i++)
            {
                deck[i] = new generated.com.albevex.orbix.messages.structures.DeckItem()
                {
                    typeId = (byte)deckItems[i].TypeId,
                    deckType = (short)deckItems[i].Type
                };
            }
            // deckId 0 is the same deck that Init reads from battleDecks[0].
            this.MainConnection.SendMessage(new ModifyBattleDeck()
            {
                deckId = 0,
                deckItems = deck
            });
        }

        #region UnitManager

        public UnitData CurrentUpgradeUnit { get; set; }

        public UnitData GetUnitData(int unitId)
        {
            // Uses the player's current level for this unit to pick the matching unit data.
            var level = this.UserProfileManager.GetUnitLevel(unitId);
            return GameDataManager.GetUnit(unitId, level);
        }

        public int GetUnitCardCount(int id)
        {
            if (!unitsCardCount.ContainsKey(id))
            {
                return 0;
            }
            return unitsCardCount[id];
        }

        public int[] GetUnitCardCounts()
        {
            // The array is sized by entry count and filled by key, so keys must be exactly 0 to
            // Count-1, as InitUnitCardCount creates them; any other key throws an index error.
            var units = new int[unitsCardCount.Count];
            foreach (var entry in unitsCardCount)
            {
                units[entry.Key] = entry.Value;
            }
            return units;
        }

        public void AddUnitCard(int id, int count)
        {
            // Unknown ids and changes that would go below zero are logged and leave the count
            // unchanged. Example: holding 3 and adding -5 is refused.
            if (!unitsCardCount.ContainsKey(id) || unitsCardCount[id] + count < 0)
            {
                Debug.LogError("invalid count card for id = " + id);
                return;
            }

            unitsCardCount[id] += count;
            if (count > 0) {
                UnitData data = GetUnitData(id);
            }
        }

        public void SetUnitCard(int id, int count)
        {
            // Unlike the spell and weapon setters, this one adds ids that are not yet present and
            // refuses only negative counts.
            if (count < 0)
            {
                Debug.LogError("invalid count card for id = " + id);
                return;
            }
            unitsCardCount[id] = count;
        }

        public int GetBarracksLevel()
        {
            // Returns 0 when the planet has no barracks, which puts every unit with a positive
            // threshold into sort group 2.
            var barracks = Planet.GetBuilding(BuildingType.Barracks);
            if (barracks != null)
            {
                return barracks.Level();
            }
            else
            {
                return 0;
            }
        }

        public void UpgradeUnit(int unitId)
        {
            // The server message is sent before the local cost is computed and before the level is
            // raised.
            MainConnection.SendMessage(new UpgradeUnit()
            {
                itemId = (byte)unitId
            });
            

            var units = UserProfileManager.GetUnitsLevelMap();
            // The cost comes from the next level's data and falls back to the current level when
            // no next level exists. Example: at level 2 with a level-3 ResearchCardCount of 10 and
            // 15 cards held, 5 remain and the level becomes 3.
            var unit = GameDataManager.GetUnit(unitId, units[unitId] + 1);
            if (unit == null)
            {
                unit = GameDataManager.GetUnit(unitId, units[unitId]);
            }
            // If the deduction would go below zero, AddUnitCard logs and skips it, but the level
            // below is still raised.
            this.AddUnitCard(unitId, -unit.ResearchCardCount);
            this.UserProfileManager.AddUnitLevel(unitId);
        }

        public bool IsValidForUpdate(UnitData unit)
        {
            // Units are the only kind that also require IsSold; each check that fails returns
            // false straight away.
            if (!unit.IsSold)
            {
                return false;
            }
            var newUnit = GameDataManager.GetUnit(unit.TypeID, unit.Level + 1);
            if (newUnit == null)
            {
                return false;
            }
            if (GetUnitCardCount(unit.TypeID) < newUnit.ResearchCardCount)
            {
                return false;
            }
            if (UserProfileManager.Townhall.GetLevel() < newUnit.MinTHLevel)
            {
                return false;
            }
            // Stored resources are compared with the parsed research cost through ResourceMap's <
            // operator.
            if (UserProfileManager.GetStored() < ResourceMap.StringToResourceMap(newUnit.ResearchCost))
            {
                return false;
            }
            return true;
        }

        public bool IsValidForUse(UnitData data)
        {
            // One copy per unit type in the deck; Type 0 marks unit slots.
            if (IsInDeck(data.TypeID, 0))
            {
                return false;
            }

            // A level-1 unit with no cards held is not yet unlocked; units above level 1 pass this
            // check even with zero cards.
            if (GetUnitCardCount(data.TypeID) == 0 && data.Level == 1)
            {
                return false;
            }
            // The town hall threshold always comes from level-1 data, whatever level the unit has
            // reached.
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetUnit(data.TypeID, 1).MinTHLevel)
            {
                return false;
            }
            return true;
        }


        public bool TryUpgradeUnit(UnitData itemData)
        {
            // The property is set before the action runs, so it holds the item while RunAction
            // executes.
            CurrentUpgradeUnit = itemData;
            return ActionManager.RunAction<UpgradeUnitAction>();
        }

        /// <summary>
        /// The first failing check decides the group: 3 when the town hall is too low, 2 when the
        /// barracks level is under the level-1 MinTHLevel, 1 when a level-1 unit has no cards, and
        /// 0 when it is usable.
        /// </summary>
        public int GetSortNumber(UnitData data)
        {
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetUnit(data.TypeID, 1).MinTHLevel)
            {
                return 3;
            }
            if (GetBarracksLevel() < GameDataManager.GetUnit(data.TypeID, 1).MinTHLevel)
            {
                return 2;
            }
            if (GetUnitCardCount(data.TypeID) == 0 && data.Level == 1)
            {
                return 1;
            }
            return 0;
        }

        #endregion

        #region SpellManager

        public SpellData CurrentUpgradeSpell { get; set; }

        public SpellData GetSpellData(int spellId)
        {
            // Indexes the level map directly; unlike the unit path, no profile helper lies between
            // this call and the map.
            var level = this.UserProfileManager.GetSpellsLevelMap()[spellId];
            return GameDataManager.GetSpell(spellId, level);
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
            var spells = new int[spellsCardCount.Count];
            foreach (var entry in spellsCardCount)
            {
                spells[entry.Key] = entry.Value;
            }
            return spells;
        }

        public void AddSpellCard(int id, int count)
        {
            // Same guard as AddUnitCard: unknown ids and results below zero are logged and leave
            // the count unchanged.
            if (!spellsCardCount.ContainsKey(id) || spellsCardCount[id] + count < 0)
            {
                Debug.LogError("invalid count spell card for id = " + id);
                return;
            }

            spellsCardCount[id] += count;
            if (count > 0)
            {
                SpellData data = GetSpellData(id);
            }

        }

        public void SetSpellCard(int id, int count)
        {
            // Only existing ids can be set, and negative counts are accepted here, unlike
            // SetUnitCard.
            if (!spellsCardCount.ContainsKey(id))
            {
                Debug.LogError("invalid count spell card for id = " + id);
                return;
            }
            spellsCardCount[id] = count;
        }

        public int GetAlchimestLevel()
        {
            var building = Planet.GetBuilding(BuildingType.Alchemist);
            if (building != null)
            {
                return building.Level();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Same order as UpgradeUnit: send first, deduct the next level's card cost or fall back to
        /// the current one, then raise the level.
        /// </summary>
        public void UpgradeSpell(int spellId)
        {
            this.MainConnection.SendMessage(new UpgradeSpell()
            {
                itemId = (byte)spellId
            });

            var spells = UserProfileManager.GetSpellsLevelMap();
            var spell = GameDataManager.GetSpell(spellId, spells[spellId] + 1);
            if (spell == null)
            {
                spell = GameDataManager.GetSpell(spellId, spells[spellId]);
            }
            this.AddSpellCard(spellId, -spell.ResearchCardCount);
            this.UserProfileManager.AddSpellLevel(spellId);
        }

        public bool IsValidForUpdate(SpellData data)
        {
            // Spells have no IsSold check; the remaining checks match the unit version.
            var newSpell = GameDataManager.GetSpell(data.TypeID, data.Level + 1);
            if (newSpell == null)
            {
                return false;
            }
            if (GetSpellCardCount(data.TypeID) < newSpell.ResearchCardCount)
            {
                return false;
            }
            if (UserProfileManager.Townhall.GetLevel() < newSpell.MinTHLevel)
            {
                return false;
            }
            if (UserProfileManager.GetStored() < ResourceMap.StringToResourceMap(newSpell.ResearchCost))
            {
                return false;
            }
            return true;
        }

        public bool IsValidForUse(SpellData data)
        {
            // Type 1 marks spell slots; the checks match the unit version.
            if (IsInDeck(data.TypeID, 1))
            {
                return false;
            }

            if (GetSpellCardCount(data.TypeID) == 0 && data.Level == 1)
            {
                return false;
            }
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetSpell(data.TypeID, 1).MinTHLevel)
            {
                return false;
            }
            return true;
        }

        public bool TryUpgradeSpell(SpellData itemData)
        {
            CurrentUpgradeSpell = itemData;
           return ActionManager.RunAction<UpgradeSpellAction>();
        }

        /// <summary>
        /// Same grouping as the unit overload, with the alchemist level as the group-2 threshold
        /// test.
        /// </summary>
        public int GetSortNumber(SpellData data)
        {
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetSpell(data.TypeID, 1).MinTHLevel)
            {
                return 3;
            }
            if (GetAlchimestLevel() < GameDataManager.GetSpell(data.TypeID, 1).MinTHLevel)
            {
                return 2;
            }
            if (GetSpellCardCount(data.TypeID) == 0 && data.Level == 1)
            {
                return 1;
            }
            return 0;
        }

        #endregion

        #region WeaponManager

        public Action OnWeaponUse { get; set; }

        public WeaponData CurrentUpgradeWeapon { get; set; }

        public WeaponData GetWeaponData(int weaponId)
        {
            // Indexes the weapon level map directly with the weapon id.
            var level = this.UserProfileManager.GetWeaponLevelMap()[weaponId];
            return GameDataManager.GetWeapon(weaponId, level);
        }

        public int GetWeaponCardCount(int weaponId)
        {
            if (!weaponCardCount.ContainsKey(weaponId))
            {
                return 0;
            }
            return weaponCardCount[weaponId];
        }

        public int[] GetWeaponCardCounts()
        {
            // Relies on keys 0 to Count-1, as InitWeaponCardCount creates them.
            var weapons = new int[weaponCardCount.Count];
            foreach (var entry in weaponCardCount)
            {
                weapons[entry.Key] = entry.Value;
            }
            return weapons;
        }

        public void AddWeaponCard(int id, int count)
        {
            // Same guard as the unit and spell versions.
            if (!weaponCardCount.ContainsKey(id) || weaponCardCount[id] + count < 0)
            {
                Debug.LogError("invalid count weapon card for id = " + id);
                return;
            }

            weaponCardCount[id] += count;
            if (count > 0)
            {
                WeaponData data = GetWeaponData(id);
            }

        }

        public void SetWeaponCard(int id, int count)
        {
            // Only existing ids can be set; negative counts are not refused.
            if (!weaponCardCount.ContainsKey(id))
            {
                Debug.LogError("invalid count weapon card for id = " + id);
                return;
            }
            weaponCardCount[id] = count;
        }

        public int GetArmoryLevel()
        {
            var building = Planet.GetBuilding(BuildingType.Armory);
            if (building != null)
            {
                return building.Level();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Same order as UpgradeUnit: send, deduct the card cost, then raise the stored level.
        /// </summary>
        public void UpgradeWeapon(int weaponId)
        {
            this.MainConnection.SendMessage(new UpgradeWeapon()
            {
                itemId = (byte)weaponId
            });

            var weapons = UserProfileManager.GetWeaponLevelMap();
            var weapon = GameDataManager.GetWeapon(weaponId, weapons[weaponId] + 1);
            if (weapon == null)
            {
                weapon = GameDataManager.GetWeapon(weaponId, weapons[weaponId]);
            }
            this.AddWeaponCard(weaponId, -weapon.ResearchCardCount);
            this.UserProfileManager.AddWeaponLevel(weaponId);
        }

        public void ChangeWeapon(IDefenseBuilding building, int weapon)
        {
            // The building changes locally before the message is sent; the message names it by
            // layer and sector id.
            building.ChangeWeapon(weapon);
            MainConnection.SendMessage(new SelectWeapon()
            {
                layer = (byte)building.GetLayer(),
                sectorId = building.GetSector().GetId(),
                weaponId = (byte)weapon,
            });
        }

        public bool IsValidForUpdate(WeaponData weaponData)
        {
            var newWeapon = GameDataManager.GetWeapon(weaponData.TypeID, weaponData.Level + 1);
            if (newWeapon == null)
            {
                return false;
            }
            if (GetWeaponCardCount(weaponData.TypeID) < newWeapon.ResearchCardCount)
            {
                return false;
            }
            if (UserProfileManager.Townhall.GetLevel() < newWeapon.MinTHLevel)
            {
                return false;
            }
            if (UserProfileManager.GetStored() < ResourceMap.StringToResourceMap(newWeapon.ResearchCost))
            {
                return false;
            }
            return true;
        }


        public bool IsValidForUse(WeaponData data)
        {
            // Type 2 marks weapon slots; the checks match the unit version.
            if (IsInDeck(data.TypeID, 2))
            {
                return false;
            }

            if (GetWeaponCardCount(data.TypeID) == 0 && data.Level == 1)
            {
                return false;
            }
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetWeapon(data.TypeID, 1).MinTHLevel)
            {
                return false;
            }
            return true;
        }

        public bool TryUpgradeWeapon(WeaponData itemData)
        {
            CurrentUpgradeWeapon = itemData;
            return ActionManager.RunAction<UpgradeWeaponAction>();
        }

        public int GetSortNumber(WeaponData data)
        {
            // Same grouping as the unit overload, with the armory level as the group-2 threshold
            // test.
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetWeapon(data.TypeID, 1).MinTHLevel)
            {
                return 3;
            }
            if (GetArmoryLevel() < GameDataManager.GetWeapon(data.TypeID, 1).MinTHLevel)
            {
                return 2;
            }
            if (GetWeaponCardCount(data.TypeID) == 0 && data.Level == 1)
            {
                return 1;
            }
            return 0;
        }

        #endregion


        #region IslandManager

        public IslandData CurrentUpgradIsland { get; set; }

        /// <summary>
        /// Получение данных об островах
        /// </summary>
        public IslandData GetIslandData()
        {
            // Islands share one level in the profile, so there is no id parameter.
            return GameDataManager.GetIsland(UserProfileManager.GetIslandLevel());
        }

        /// <summary>
        /// Получения количества карт улучшения Островов возле планеты
        /// </summary>
        public int GetIslandCardCount()
        {
            return islandCardCount;
        }

        /// <summary>
        /// Добавление карт улучшения Островов возле планеты
        /// </summary>
        public void AddIslandCard(int count)
        {
            // The change is applied first; a negative result is only logged and stays stored,
            // unlike the per-id Add methods, which refuse it.
            islandCardCount += count;
            if (islandCardCount < 0)
            {
                Debug.LogError(" Неправильное значение islandCardCount");
            }
        }
        /// <summary>
        /// Задать карт улучшения Островов возле планеты
        /// </summary>
        public void SetIslandCard(int count)
        {
            // No range check; any value, negative included, replaces the counter.
            islandCardCount = count;
        }

        /// <summary>
        /// Улучшение существующих островов
        /// </summary>
        public void UpgradeIsland()
        {
            // Same order as the other upgrades: send the message, deduct the next level's cards or
            // fall back to the current one, then raise the shared island level.
            this.MainConnection.SendMessage(new UpgradeIslands());

            var islandLevel = UserProfileManager.GetIslandLevel();
            var data = GameDataManager.GetIsland(islandLevel + 1);
            if (data == null)
            {
                data = GameDataManager.GetIsland(islandLevel);
            }
            this.AddIslandCard(-data.ResearchCardCount);
            this.UserProfileManager.AddIslandLevel();
        }

        /// <summary>
        /// Есть ли возможность улучшить остров
        /// </summary>
        public bool IsValidForUpdate(IslandData data)
        {
            // Checks the next island level's card count, town hall threshold and resource cost in
            // turn.
            var newIsland = GameDataManager.GetIsland(data.Level + 1);
            if (newIsland == null)
            {
                return false;
            }
            if (GetIslandCardCount() < newIsland.ResearchCardCount)
            {
                return false;
            }
            if (UserProfileManager.Townhall.GetLevel() < newIsland.MinTHLevel)
            {
                return false;
            }
            if (UserProfileManager.GetStored() < ResourceMap.StringToResourceMap(newIsland.ResearchCost))
            {
                return false;
            }
            return true;
        }

        public bool IsValidForUse(IslandData data)
        {
            // Type 3 marks island slots; the threshold always comes from island level 1.
            if (IsInDeck(data.TypeID, 3))
            {
                return false;
            }

            if (GetIslandCardCount() == 0 && data.Level == 1)
            {
                return false;
            }
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetIsland(1).MinTHLevel)
            {
                return false;
            }
            return true;
        }

        public bool TryUpgradeIsland(IslandData itemData)
        {
            // The property is set before the action runs, as in the other Try methods.
            CurrentUpgradIsland = itemData;
            return ActionManager.RunAction<UpgradeIslandAction>();
        }

        /// <summary>
        /// The thresholds here come from the first island level's data, compared with the town hall
        /// and the armory level.
        /// </summary>
        public int GetSortNumber(IslandData data)
        {
            // As in the other overloads, the first failing check decides the group: 3, 2, 1, or 0
            // when none fail.
            if (UserProfileManager.Townhall.GetLevel() < GameDataManager.GetIsland(1).MinTHLevel)
            {
                return 3;
            }
            if (GetArmoryLevel() < GameDataManager.GetIsland(1).MinTHLevel)
            {
                return 2;
            }
            if (GetIslandCardCount() == 0 && data.Level == 1)
            {
                return 1;
            }
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// A mutable deck slot; TypeId and Type are meaningful only while IsEmpty is false.
    /// </summary>
    public class BattleDeckItem
    {
        public int TypeId;
        public int Type;
        public bool IsEmpty;
    }

}

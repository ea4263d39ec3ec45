/*
 * Runs a computer opponent for PvP battles, built from the player's own data. When a PVP planet
 * finishes loading, the stored victory count for the current login is read. InitCards then builds
 * a seeded, shuffled attack deck of the units and spells the townhall level allows, plus a defence
 * deck mirrored from the player's defence buildings, and copies the front of each deck into the
 * hands AvailableCard and AvailableDefence. FixedUpdate does nothing unless a bot battle is
 * running on a PvP planet that is neither paused nor a replay. Once the spawn manager's frame
 * counter reaches useCardFrame, it may send a smile, place a defence building or play a hand card
 * through PvpStreamManager, and UseCard then cycles the played card. UpdatePinalty sets the wait
 * between moves, which shortens as the victory count, updated at each battle end, rises.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GUI.src.ndata;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.test;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{

    public class PvpBotManager : IPvpBotManager, IInitialize
    {
        #region Property

        /// <summary>
        /// Имитация битвы с компьютером
        /// </summary>
        public const int TRAINING_ATTACK_COUNT = 2;

        /// <summary>
        /// Количество карт в колоде
        /// </summary>
        public const int DECK_SIZE = 7;

        [Inject]
        public IAttackManager AttackManager { get; set; }

        [Inject]
        public IGameManager GameManager { get; set; }

        [Inject]
        public IInputManager InputManager { private get; set; }

        [Inject]
        public IBattleStats BattleStats { get; set; }

        [Inject]
        public INdataContextFactory NDataContextFactory { private get; set; }

        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { private get; set; }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { get; set; }

        [Inject]
        public SectorUIManager SectorUIManager { protected get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        [Inject]
        public ISectorUIManager SectorUiManager { private get; set; }

        [Inject]
        public IPvpStreamManager PvpStreamManager { private get; set; }

        [Inject]
        public IAttackTerrainManager AttackTerrainManager { private get; set; }

        [Inject]
        public IFreeCooldownManager FreeCooldownManager { private get; set; }

        [Inject]
        public IManaGeneratorManager ManaGeneratorManager { private get; set; }

        [Inject]
        public IReplayManager ReplayManager { private get; set; }

        [Inject]
        public IPvpConnectionController PvpConnectionController { private get; set; }

        [Inject]
        public ISoundManager SoundManager { private get; set; }

        [Inject]
        public IBattleDeckManager BattleDeckManager { private get; set; }

        [Inject]
        public ITutorialController TutorialController { private get; set; }

        [Inject]
        public IPlatformDependent PlatformDependent { private get; set; }

        #endregion
        /// <summary>
        /// Reads the current planet on every access; the position helpers below use it, while
        /// InitCards declares a local of the same name taken from the profile's planet.
        /// </summary>
        private IUserPlanet planet { get { return Profiles.CurrentPlanet; } }

        #region Public methods
        /// <summary>
        /// Rebuilds every deck and hand from scratch; OnAfterPlanetLoaded calls it only for PVP
        /// planets.
        /// </summary>
        public void Init()
        {
            InitCards();
        }

        /// <summary>
        /// Only subscribes to events; the decks are built later, when the planet-loaded event
        /// fires.
        /// </summary>
        public void OnInject()
        {
            GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
            AttackManager.OnBattleBegan += OnBattleBegan;
            AttackManager.OnBattleEnded += OnBattleEnded;
        }

        private void OnAfterPlanetLoaded()
        {
            if (Profiles.CurrentPlanet is PVPPlanet)
            {
                // The count is loaded before Init because InitCards calls UpdatePinalty, whose
                // delay and unit-level bonus both depend on it.
                countVictory = PlayerPrefs.GetInt("countVictory" + PlatformDependent.GetLogin(), 0);
                Init();
            }
        }

        /// <summary>
        /// Value of SpawnUnitManager.FixedUpdateCount at or after which FixedUpdate makes its next
        /// move; UpdatePinalty sets it.
        /// </summary>
        private int useCardFrame = 0;
        /// <summary>
        /// Seeded in InitCards from the connection's Seed plus 100, so the same seed gives the same
        /// deck order. Deck shuffles, hand picks and spawn positions all draw from it, so any extra
        /// draw shifts every later value.
        /// </summary>
        private System.Random random;
        /// <summary>
        /// Full attack deck; its first CARD_COUNT entries are the hand copied into AvailableCard,
        /// and UseCard keeps that prefix in step with the hand.
        /// </summary>
        private List<AttackCardItemContext> attackCards = new List<AttackCardItemContext>();
        private List<AttackCardItemContext> defenceCards = new List<AttackCardItemContext>();
        public List<AttackCardItemContext> AvailableCard = new List<AttackCardItemContext>();
        public List<AttackCardItemContext> AvailableDefence = new List<AttackCardItemContext>();
        /// <summary>
        /// Bounds in seconds for the delay between bot moves; UpdatePinalty clamps into 6 to 12,
        /// and the two lowest values also raise unit card levels.
        /// </summary>
        private int maxPinalty = 12;
        private int minPinalty = 6;

        /// <summary>
        /// Spread of the random offset added to the delay; random.Next(-delta, delta) yields -3 to
        /// 2.
        /// </summary>
        private int delta = 3;
        private float _pinalty;

        private void InitCards()
        {

            random = new System.Random(PvpConnectionController.Seed + 100);
            // Runs before the deck is built because the unit level bonus below reads pinalty; it
            // also sets the first move frame as a delay counted from frame zero.
            UpdatePinalty(0);
            defenceCards.Clear();
            attackCards.Clear();
            AvailableCard.Clear();
            AvailableDefence.Clear();

            List<UnitData> Units = GameDataManager.GetAllUnits();
            // Walks backwards so RemoveAt does not skip the element after a removed one. Units
            // whose MinTHLevel is above the townhall level are dropped, and type 3 is dropped
            // while the tutorial is active.
            for (int i = Units.Count - 1; i >= 0; i--)
            {
                if (Units[i].MinTHLevel > UserProfileManager.Townhall.GetLevel())
                {
                    Units.RemoveAt(i);
                    continue;
                }
                if (Units[i].TypeID == 3 && TutorialController.IsActive)
                {
                    Units.RemoveAt(i);
                    continue;
                }
            }
            // Shuffles by sorting on a random key per unit; the spells are shuffled the same way
            // below.
            Units = Units.OrderBy(x => (random.Next())).ToList();



            List<SpellData> spells = GameDataManager.GetAllSpells();

            for (int i = spells.Count - 1; i >= 0; i--)
            {
                if (spells[i].MinTHLevel > UserProfileManager.Townhall.GetLevel())
                {
                    spells.RemoveAt(i);
                    continue;
                }
            }



            spells = spells.OrderBy(x => (random.Next())).ToList();




            List<UnitData> attackR = new List<UnitData>();
            List<SpellData> defenceR = new List<SpellData>();
            // Draws DECK_SIZE cards. Each draw rolls 0 to 99: a roll up to 70 takes the next unit
            // and a higher roll takes the next spell, and when one pool is empty the other is
            // used. If both pools are empty the draw adds nothing, so the deck can hold fewer than
            // seven cards.
            for (int i = 0; i < DECK_SIZE; i++)
            {
                int randSpellOrunit = random.Next(0, 100);
                if (randSpellOrunit <= 70 && Units.Count > 0)
                {
                    int maxlvl = GameDataManager.GetMaxLevelUnit(Units[0].TypeID);
                    int trainlvl = UserProfileManager.GetUnitLevel(Units[0].TypeID);
                    // Level bonus: pinalty 7 (one above the minimum) adds 0 or 1, pinalty 6 adds 1
                    // or 2, and any other value adds 0. The result is clamped between the trained
                    // level and the unit's maximum, so trained 3, maximum 4 and a bonus of 2 give
                    // level 4.
                    int rand = pinalty == minPinalty + 1 ? random.Next(0, 2) : 0;
                    rand = pinalty == minPinalty ? random.Next(1, 3) : rand;
                    int newlvl = Mathf.Clamp(trainlvl + rand, trainlvl, maxlvl);
                    UnitData Data = GameDataManager.GetUnit(Units[0].TypeID, newlvl);
                    attackR.Add(Data);
                    Units.RemoveAt(0);
                }
                else if (Units.Count == 0 && spells.Count != 0)
                {
                    // Spells use the player's own level for that spell type, with no bonus.
                    int lvl = UserProfileManager.GetSpellsLevelMap()[spells[0].TypeID];
                    SpellData Data = GameDataManager.GetSpell(spells[0].TypeID, lvl);
                    defenceR.Add(Data);
                    spells.RemoveAt(0);
                }
                else
                if (randSpellOrunit > 70 && spells.Count > 0)
                {
                    int lvl = UserProfileManager.GetSpellsLevelMap()[spells[0].TypeID];
                    SpellData Data = GameDataManager.GetSpell(spells[0].TypeID, lvl);

                    defenceR.Add(Data);
                    spells.RemoveAt(0);
                }
                else if (spells.Count == 0 && Units.Count != 0)
                {

                    int maxlvl = GameDataManager.GetMaxLevelUnit(Units[0].TypeID);
                    int trainlvl = UserProfileManager.GetUnitLevel(Units[0].TypeID);
                    int rand = pinalty == minPinalty + 1 ? random.Next(0, 2) : 0;
                    rand = pinalty == minPinalty ? random.Next(1, 3) : rand;
                    int newlvl = Mathf.Clamp(trainlvl + rand, trainlvl, maxlvl);
                    UnitData Data = GameDataManager.GetUnit(Units[0].TypeID, newlvl);
                    attackR.Add(Data);
                    Units.RemoveAt(0);

                }


            }

            // Unit cards hold the default group size and its mana cost. CardCount -1 keeps a card
            // reusable: UseCard decrements only positive counts and drops a card only when its
            // count has reached zero.
            foreach (UnitData Data in attackR)
            {
                int count = Data.DefoltGroupCount;
                int manaCost = Data.GetManaCost(count);

                attackCards.Add(new AttackCardItemContext()
                {
                    SpriteName = Data.Icon + "_normal",
                    Count = count,
                    CardCount = -1,
                    RareCard = Data.RareCard,
                    ManaCost = manaCost,
                    unitData = Data,
                    LevelStr = Localization.Get("LevelLbl", true) + " " + Data.Level.ToString(),
                    LevelStrColor = src.Windows.BattleDeckSettings.BattleCardItemContext.GetLevelStrColor(Data.RareCard),
                    isUnit = true
                });

            }
            foreach (SpellData spell in defenceR)
            {

                // Spell cards start at the spell's StartManaCost and are built through the context
                // factory.
                attackCards.Add(NDataContextFactory.Build<AttackCardItemContext>(() => new AttackCardItemContext
                    {
                        ManaCost = spell.StartManaCost,

                        spellData = spell,
                        CardCount = -1,
                        isSpell = true,
                    }));

            }



            #region Imitation defences

            // Defence cards come from the planet in the user's profile rather than from
            // Profiles.CurrentPlanet; this local hides the planet property.
            IUserPlanet planet = UserProfileManager.GetProfile().Planet;
            List<IBuilding> defenseBuildings = planet.GetBuildings<DefenseBuilding>();

            foreach (IBuilding defence in defenseBuildings)
            {
                DefenseBuildingData data = defence.GetBuildingData<DefenseBuildingData>();
                int weaponId = ((DefenseBuilding)defence).GetWeaponId();
                int weaponLvl = UserProfileManager.GetWeaponLevel(weaponId);
                WeaponData weaponData = GameDataManager.GetWeapon(weaponId, weaponLvl);
                // Looks in attackCards for a card with this weapon type and level. If none is
                // found, a new one-use defence card is made for the building; otherwise that
                // card's count goes up.
                int ID = attackCards.FindIndex(x => x.weaponData != null && x.weaponData.TypeID == weaponId && x.weaponData.Level == weaponLvl);
                if (ID == -1) //Для пушек
                {
                    // One placement per card: once it is played, UseCard takes CardCount to 0, and
                    // FixedUpdate places only cards with a positive count.
                    defenceCards.Add(new AttackCardItemContext()
                    {
                        CardCount = 1,
                        buildingData = data,
                        weaponData = weaponData,
                        ManaCost = weaponData.ManaCost,
                        isBuilding = true
                    });

                }
                else
                {
                    attackCards[ID].CardCount++; // Для пушек более одной
                }

            }
            #endregion

            int i_ = 0;

            // Reshuffles until the hand part holds exactly two unit cards and one spell card.
            // After 101 shuffles without success, the last order is kept.
            while (true)
            {
                attackCards = attackCards.OrderBy(x => (random.Next())).ToList();

                int ISUnit = 0;
                int ISSpell = 0;


                for (int ii = 0; ii < (attackCards.Count < AttackPVPContext.CARD_COUNT ? attackCards.Count : AttackPVPContext.CARD_COUNT); ii++)
                {
                    if (attackCards[ii].isSpell) ISSpell++;
                    if (attackCards[ii].isUnit) ISUnit++;
                }

                if (ISUnit == 2 && ISSpell == 1) break;
                i_++;
                if (i_ > 100) break;
            }



            i_ = 0;

            // Uses the same retry scheme for the defence deck, looking for one island card and two
            // building cards in the hand part.
            while (true)
            {
                defenceCards = defenceCards.OrderBy(x => (random.Next())).ToList();

                int ISIsland = 0;
                int IS_NO_Island = 0;
                for (int ii = 0; ii < (defenceCards.Count < AttackPVPContext.DEF_CARD_COUNT ? defenceCards.Count : AttackPVPContext.DEF_CARD_COUNT); ii++)
                {
                    if (defenceCards[ii].isIsland) ISIsland++;
                    if (defenceCards[ii].isBuilding) IS_NO_Island++;
                }

                if (ISIsland == 1 && IS_NO_Island == 2) break;

                i_++;
                if (i_ > 100) break;
            }

            // The hand is the first min(deck size, CARD_COUNT) cards, and Num records each card's
            // slot.
            for (int i_x = 0; i_x < (attackCards.Count < AttackPVPContext.CARD_COUNT ? attackCards.Count : AttackPVPContext.CARD_COUNT); i_x++)
            {
                attackCards[i_x].Num = i_x;
                AvailableCard.Add(attackCards[i_x]);
            }

            for (int i_x = 0; i_x < (defenceCards.Count < AttackPVPContext.DEF_CARD_COUNT ? defenceCards.Count : AttackPVPContext.DEF_CARD_COUNT); i_x++)
            {
                defenceCards[i_x].Num = i_x;
                AvailableDefence.Add(defenceCards[i_x]);
            }

            // Pads the defence hand to DEF_CARD_COUNT with locked building placeholders. Their
            // CardCount is 0, so FixedUpdate skips them when placing buildings.
            for (int ic = AvailableDefence.Count; ic < AttackPVPContext.DEF_CARD_COUNT; ic++)
            {
                AvailableDefence.Add(new AttackCardItemContext() { IsLock = true, isBuilding = true });
            }


        }

        /// <summary>
        /// Plays the card in a hand slot and refills the hand. index is a deck position, which
        /// matches the hand slot because the hand is the deck's prefix; -1 means no card.
        /// </summary>
        public void UseCard(int index, bool isDefenceDeck)
        {
            if (index == -1) return;



            List<AttackCardItemContext> cardOtherSlot = attackCards;
            List<AttackCardItemContext> cardSlot = AvailableCard;
            int count = AttackPVPContext.CARD_COUNT;
            if (isDefenceDeck)
            {
                cardOtherSlot = defenceCards;
                cardSlot = AvailableDefence;
                count = AttackPVPContext.DEF_CARD_COUNT;
            }

            AttackCardItemContext currentCard = cardOtherSlot[index];

            if (currentCard.CardCount > 0)
                currentCard.CardCount--;

            // Runs only when cards wait behind the hand. The first waiting card, at position
            // count, moves into the played slot, and the played card goes to the back unless its
            // count has reached 0. Example: deck A B C D E, hand size 3, slot 1 played with B
            // reusable gives A D C E B and hand A D C. When the deck is no larger than the hand,
            // nothing moves and a used-up card stays in its slot.
            if (cardOtherSlot.Count > (cardOtherSlot.Count < count ? cardOtherSlot.Count : count))
            {
                int findId = cardOtherSlot.Count < count ? cardOtherSlot.Count : count;

                bool isFind = false;
                for (int i = count; i < cardOtherSlot.Count; i++)
                {
                    findId = i;
                    isFind = true;
                    break;
                }

                if (isFind || currentCard.CardCount == 0)
                {
                    AttackCardItemContext a = cardOtherSlot[findId];
                    cardOtherSlot[index] = a;
                    cardOtherSlot.RemoveAt(findId);
                    if (currentCard.CardCount != 0)
                        cardOtherSlot.Add(currentCard);
                }
            }
            // Rebuilds the hand in place from the deck prefix, so holders of the hand list see the
            // new order and slot numbers.
            cardSlot.Clear();
            for (int i = 0; i < (cardOtherSlot.Count < count ? cardOtherSlot.Count : count); i++)
            {
                cardOtherSlot[i].Num = i;
                cardSlot.Add(cardOtherSlot[i]);
            }




        }
        #endregion


        #region Imitation
        /// <summary>
        /// Delay in seconds until the next move, as set by UpdatePinalty.
        /// </summary>
        private float pinalty { get { return _pinalty; } set { _pinalty = value; } }
        public void FixedUpdate()
        {
            // Each guard returns before any random draw, so paused, replayed or non-bot battles
            // leave the bot's random state as it was.
            if (!Profiles.IsPvpPlanet())
                return;

            if (PvpConnectionController.IsPlayReplay)
                return;
            if (PvpConnectionController.IsPauseBattle)
                return;
            if (!PvpConnectionController.IsBotBattle)
                return;

            // The next move time is scheduled before anything is played, so a turn that returns
            // early for lack of a position still waits a full delay.
            if (SpawnUnitManager.FixedUpdateCount >= useCardFrame)
            {
                UpdatePinalty(SpawnUnitManager.FixedUpdateCount);

                // This id goes with every message sent during this turn.
                int id = SpawnUnitManager.FixedUpdateCount + 100;
                // Each move has a 10% chance of a smile. When DamagePercentEnemy is higher, smile
                // 3 or 1 is sent, otherwise 2 or 1; a roll above 50 (49 of the 100 values) picks
                // the first. The smile is extra and does not end the turn.
                if (UnityEngine.Random.Range(0, 100) < 10)
                {
                    AttackPVPContext AttackPVP = RootModel.instance.rootContext.AttackPVP;
                    if (AttackPVP.DamagePercentEnemy > AttackPVP.DamagePercentPlayer)
                    { 
                        if (UnityEngine.Random.Range(0, 100) > 50)
                            PvpStreamManager.SendSpawnSmile(3, true, id, true);
                        else
                            PvpStreamManager.SendSpawnSmile(1, true, id, true);
                    }
                    else
                        if (UnityEngine.Random.Range(0, 100) > 50)
                        PvpStreamManager.SendSpawnSmile(2, true, id, true);
                    else
                        PvpStreamManager.SendSpawnSmile(1, true, id, true);
                }


                // Building placement is tried before any hand card, and a zero vector means no
                // free spot was found.
                Vector2 serverPos = GetPosForSpawBuilding(0);
                if (serverPos != Vector2.zero)
                {
                    // Slot 0 is placed at most once per 40 seconds of Time.time. Because the timer
                    // field starts at 0, the first placement needs a Time.time of at least 40.
                    if (AvailableDefence.Count > 0 && AvailableDefence[0].CardCount > 0 && Time.time - lastUseDefFirst >= 40)
                    {
                        lastUseDefFirst = Time.time;
                        AttackCardItemContext serverCardCtx = AvailableDefence[0];

                        int serverBuildId = serverCardCtx.buildingData.GetUniqueId();
                        int serverBuildLvl = serverCardCtx.buildingData.Level;
                        int serverWeaponId = serverCardCtx.weaponData.TypeID;
                        int serverWeaponLvl = serverCardCtx.weaponData.Level;

                        serverCardCtx.layer = 0;

                    
                        // When an island exists at the point and the point is nearer the island's
                        // centre than the main sector's, the building goes on layer 1.
                        IPlanetSector sectMain = Profiles.CurrentPlanet.GetSectorByWorldPosition(serverPos);
                        IPlanetSector sectIsland = Profiles.CurrentPlanet.GetIslandByWorldPosition(serverPos);
                        if (sectIsland != null)
                            if (Vector2.Distance(sectMain.transform.position, serverPos) > Vector2.Distance(sectIsland.transform.position, serverPos))//Если позиция ближе к острову, то переходим на 2 слой
                            {
                                serverCardCtx.layer = 1;
                            }

                        int layer = serverCardCtx.layer;
                        PvpStreamManager.SendCreateBuilding(serverPos, layer, serverBuildId, serverBuildLvl, serverWeaponId, serverWeaponLvl, id, true);
                        // Spends the card; a one-use card reaches 0 and is swapped out if other
                        // cards wait behind the hand.
                        UseCard(0, true);

                        // A placement uses up the whole turn, so no attack card is played
                        // alongside it.
                        return;
                    }
                    else if (AvailableDefence.Count > 2 && AvailableDefence[1].CardCount > 0 && Time.time - lastUseDefSecond >= 40)
                    {
                        lastUseDefSecond = Time.time;
                        AttackCardItemContext serverCardCtx = AvailableDefence[1];

                        int serverBuildId = serverCardCtx.buildingData.GetUniqueId();
                        int serverBuildLvl = serverCardCtx.buildingData.Level;
                        int serverWeaponId = serverCardCtx.weaponData.TypeID;
                        int serverWeaponLvl = serverCardCtx.weaponData.Level;

                        serverCardCtx.layer = 0;

                        IPlanetSector sectMain = Profiles.CurrentPlanet.GetSectorByWorldPosition(serverPos);
                        IPlanetSector sectIsland = Profiles.CurrentPlanet.GetIslandByWorldPosition(serverPos);
                        if (sectIsland != null)
                            if (Vector2.Distance(sectMain.transform.position, serverPos) > Vector2.Distance(sectIsland.transform.position, serverPos))//Если позиция ближе к острову, то переходим на 2 слой
                            {
                                serverCardCtx.layer = 1;
                            }

                        int layer = serverCardCtx.layer;
                        PvpStreamManager.SendCreateBuilding(serverPos, layer, serverBuildId, serverBuildLvl, serverWeaponId, serverWeaponLvl, id, true);
                        UseCard(1, true);

                        return;
                    }
                }

                // Next excludes its upper bound, so with three cards in hand this yields slot 0 or
                // 1.
                int cardId = random.Next(0, AvailableCard.Count - 1);
                AttackCardItemContext serverCard = AvailableCard[cardId];
                // If no position is found, the turn ends without using the card; the delay was
                // already rescheduled.
                if (serverCard.isUnit)
                {
                    Vector2 serverUnitPos = GetPosForSpawnUnits();
                    if (serverUnitPos == Vector2.zero)
                        return;

                    PvpStreamManager.SendSpawnUnit(serverUnitPos, serverCard.unitData.TypeID, serverCard.unitData.Level, id, serverCard.Count, true);
                }
                if (serverCard.isSpell)
                {
                    Vector2 pos = GetPosForSpawnSpell(serverCard.spellData.TypeID);

                    if (pos == Vector2.zero)
                        return;
                    PvpStreamManager.SendUseSpell(pos, serverCard.spellData.TypeID, serverCard.spellData.Level, id, true);
                }

                // Cycles the played card; attack cards carry CardCount -1, so they go to the back
                // of the deck instead of leaving it.
                UseCard(cardId, false);
            }
        }

        /// <summary>
        /// Picks a random enemy-side sector index. If that sector holds a building or obstacle, the
        /// island with the same index is used when it exists and is empty; otherwise another index
        /// is drawn. Calls with tryId 0 to 10 make up to 11 draws before returning a zero vector,
        /// and the Vector3 to Vector2 conversion drops z.
        /// </summary>
        public Vector2 GetPosForSpawBuilding(int tryId)
        {

            if (tryId > 10)
                return Vector2.zero;

            List<int> availableSectors = AttackTerrainManager.GetAllEnemyIndex();
            if (availableSectors.Count == 0)
                return Vector2.zero;

            int ID = availableSectors[random.Next(0, availableSectors.Count - 1)];

            PlanetSector sector = (PlanetSector)planet.GetSector(ID);

            if (sector.GetBuilding() != null || sector.GetObstacle() != null)
            {
                PlanetSector island = (PlanetSector)planet.GetIsland(ID);
                if (island != null)
                    if (island.GetBuilding() == null)
                    {
                        return island.transform.position;
                    }
                return GetPosForSpawBuilding(tryId + 1);
            }
            return ((PlanetSector)sector).transform.position;
        }

        /// <summary>
        /// Targets the entry sector where the most player units stand. Units are counted per sector
        /// index, and among the indices from GetAllEnemyIndex the strictly largest count wins, the
        /// first one on a tie. Example: units in sectors 4, 4 and 9 with entries 9 and 4 give
        /// sector 4. With no player unit on an entry a random entry is used, and with no entries
        /// the zero vector is returned.
        /// </summary>
        public Vector2 GetPosForSpawnUnits()
        {
            List<ITargetBase> HeroeslList = TargetManager.GetAllPlayerUnits();
            List<int> въезд = AttackTerrainManager.GetAllEnemyIndex();
            Dictionary<int, int> countUnitsAtIndex = new Dictionary<int, int>();
            foreach (ITargetBase u in HeroeslList)
            {
                int enIndex = u.GetSector().Index;
                if (!countUnitsAtIndex.ContainsKey(enIndex))
                {
                    countUnitsAtIndex[enIndex] = 1;
                }
                else
                {
                    countUnitsAtIndex[enIndex]++;
                }
            }
            int idWithMaxUnit = -1;
            int maxUnitCount = -1;
            foreach (int enInd in въезд)
            {
                if (countUnitsAtIndex.ContainsKey(enInd))
                {
                    int enCount = countUnitsAtIndex[enInd];
                    if (enCount > maxUnitCount)
                    {
                        idWithMaxUnit = enInd;
                        maxUnitCount = enCount;
                    }
                }
            }
            if (idWithMaxUnit != -1)
            {

                return planet.GetSector(idWithMaxUnit).transform.position;
            }

            if (въезд.Count > 0)
            {
                int ID = въезд[random.Next(0, въезд.Count - 1)];
                PlanetSector sectorR = (PlanetSector)planet.GetSector(ID);

                return sectorR.transform.position;
            }
            return Vector2.zero;
        }

        /// <summary>
        /// Chooses a target by spell type id; a zero vector tells FixedUpdate to skip the spell
        /// this turn.
        /// </summary>
        public Vector2 GetPosForSpawnSpell(int typeId)
        {
            switch (typeId)
            {
                // These types aim at a random player building's vulnerability centre.
                case 0:
                case 4:
                case 6:
                case 7:
                case 9:
                    {
                        List<ITargetBase> listForDamage = TargetManager.GetAllPlayerBuildings();
                        if (listForDamage.Count > 0)
                        {
                            ITargetBase trg = listForDamage[random.Next(0, listForDamage.Count - 1)];
                            return trg.VulnerabilityCenter;
                        }
                        return Vector2.zero;
                    }
                // Type 1 aims at the enemy unit with the lowest HPInPercent and is held back when
                // that value equals 1.
                case 1:
                    {
                        List<ITargetBase> listForHile = TargetManager.GetAllEnemyUnits();
                        if (listForHile.Count > 0)
                        {
                            float minhp = float.MaxValue;
                            ITargetBase trg = null;
                            foreach (ITargetBase t in listForHile)
                            {
                                if (t.HPInPercent < minhp)
                                {
                                    minhp = t.HPInPercent;
                                    trg = t;
                                }
                            }
                            if (trg.HPInPercent != 1)
                            {
                                return trg.VulnerabilityCenter;
                            }
                        }
                        return Vector2.zero;
                    }
                // Types 2 and 3 take any sector of the planet; here Next covers every index
                // because its upper bound is the sector count.
                case 2:
                case 3:
                    {
                        {
                            int ID = random.Next(0, planet.GetSectorsCount());
                            PlanetSector sectorR = (PlanetSector)planet.GetSector(ID);
                            return sectorR.transform.position;
                        }
                    }
                // Type 5 aims at a random enemy unit's vulnerability centre.
                case 5: //Дрилл
                    {
                        List<ITargetBase> listForHile = TargetManager.GetAllEnemyUnits();
                        if (listForHile.Count > 0)
                        {
                            ITargetBase trg1 = listForHile[random.Next(0, listForHile.Count - 1)];
                            return trg1.VulnerabilityCenter;
                        }
                        return Vector2.zero;
                    }
                // Type 8 aims at a random player unit's vulnerability centre.
                case 8: //Хилл на своих
                    {
                        List<ITargetBase> listForhile = TargetManager.GetAllPlayerUnits();
                        if (listForhile.Count > 0)
                        {
                            ITargetBase trg1 = listForhile[random.Next(0, listForhile.Count - 1)];
                            return trg1.VulnerabilityCenter;
                        }
                        return Vector2.zero;
                    }
                default: //Все заклинания которые наносят урон по площади, там нет типа атакующий\защищающий. поэтому обращаешся напрямую к землям;
                    {
                        List<int> въезд = AttackTerrainManager.GetAllEnemyIndex();
                        int ID = въезд[random.Next(0, въезд.Count - 1)];
                        PlanetSector sectorR = (PlanetSector)planet.GetSector(ID);
                        return sectorR.transform.position;
                    }
            }
        }



        /// <summary>
        /// While training battles remain, the bot uses a fixed name. Otherwise the name comes from
        /// a Random seeded with seed, so the same seed picks the same name.
        /// </summary>
        public string GetBotName(int seed)
        {
            if (CountAvailableTraining() > 0)
            {
                return "Тренер Локку";
            }

            System.Random rand = new System.Random(seed);
            string[] names = new string[] { "Мститель", "Орбик", "Ходок", "Лейтинант","НуБ", "Босс", "Фанат", "Профи", "Уничтожитель", "Соник", "Нестёна", "Алёна", "Терминатор", "Нинзя", "Прыгун", "Качёк", "Старик", "Никитос", "Солдафон", "Армеец", "Боец", "Рубака", "Кирзач", "Штык", "Старый пердун", "Изи", "Покимон", "Артиллерист", "Пильмень", "Ридиска", "Морковка", "Ветеран",
                //инглиш нейминг
                "Juggernaut", "Sadist", "Dangerous", "Furious", "Punisher", "Thorny", "Machete", "Sombreros", "Mariachi", "Fidel",
                "esperado", "Bandolero", "Gladiator", "Hector", "Spartan", "Tribune",
                "Legate", "Centurion", "Lord", "Tzar", "Baron", "Earl", "Grandee", "Magnifico",
                "Proudling", "Nord", "Brigand", "Vandal", "Savage", "Marauder",
                "Comrade", "Sergeant","Siberian","Grumpy","Muzhik" };
            int index = rand.Next(0, names.Length - 1);
            return names[index];
        }

        /// <summary>
        /// Adds one victory on a win and removes one on a loss, then floors the count at 0 before
        /// saving it per login; a loss at 0 stays at 0.
        /// </summary>
        void OnBattleEnded()
        {
            if (BattleStats.Victory)
            {
                countVictory++;
            }
            else
            {
                countVictory--;
            }
            if (countVictory < 0)
            {
                countVictory = 0;
            }

            PlayerPrefs.SetInt("countVictory" + PlatformDependent.GetLogin(), countVictory);

        }
        void OnBattleBegan()
        {
            // Reloads the count so the delay and training checks see the value saved for the
            // current login.
            countVictory = PlayerPrefs.GetInt("countVictory" + PlatformDependent.GetLogin(), 0);
        }



        private int countVictory = 0;

        /// <summary>
        /// Training battles apply only while the first townhall on the current planet is level 2 or
        /// lower. The count is then 2 minus victories, clamped to 0 to 2, so one victory leaves 1.
        /// The call also refreshes countVictory from PlayerPrefs.
        /// </summary>
        public int CountAvailableTraining()
        {
            int thlvl = Profiles.CurrentPlanet.GetBuildings<TownhallBuilding>()[0].GetLevel();
            if (thlvl > 2)
                return 0;

            countVictory = PlayerPrefs.GetInt("countVictory" + PlatformDependent.GetLogin(), 0);
            return Mathf.Clamp(TRAINING_ATTACK_COUNT - countVictory, 0, 2);
        }

        /// <summary>
        /// Time.time of the last placement from defence slot 0 and from slot 1; both start at 0.
        /// </summary>
        private float lastUseDefFirst;
        private float lastUseDefSecond;

        private void UpdatePinalty(int currentFrame)
        {
            if (TutorialController.IsActive)
            {
                pinalty = 20f;

                pinalty = pinalty = Mathf.Clamp(maxPinalty - countVictory + random.Next(-delta, delta), minPinalty, maxPinalty);
            }
            else
            {
                // pinalty = clamp(12 - victories + offset, 6, 12), with offset -3 to 2. Four
                // victories and offset -1 give 7, and zero victories with offset 2 give 14, which
                // clamps to 12.
                pinalty = Mathf.Clamp(maxPinalty - countVictory + random.Next(-delta, delta), minPinalty, maxPinalty);

            }
            // Converts seconds to fixed-update frames, rounding up: 7 seconds at a 0.02 fixed step
            // is 350 frames after currentFrame.
            useCardFrame = currentFrame + Mathf.CeilToInt(pinalty / Time.fixedDeltaTime);
        }
        #endregion
    }

}

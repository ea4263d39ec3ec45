/*
 * Records an attack battle as a replayable structure and plays such structures back step by step.
 * When a battle begins and no playback is running, a recording starts: it stores the random seed,
 * the defender planet with unit, weapon and spell levels and card counts, and any PvP players. The
 * On* callbacks then add island builds, defence buildings, generators, unit drops and spell uses,
 * each stamped with a fixed-update frame. OnEndRecord stores the final stats. PlayReplay rebuilds
 * the planet and reseeds the attack random, and Update then dispatches each stored event when the
 * shared fixed-update counter reaches its frame. At the end frame, EndPlayRepley compares the
 * stats and can chain the next test.
 */
using System.Collections.Generic;
using System.Linq;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.units;
using UnityEngine;
using Albevex.Serialization;
using Albevex.Common;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.test
{
    public class ReplayManager : IReplayManager, IInitialize
    {
        /// <summary>
        /// The IoC container assigns these [Inject] setters. OnInject and the play and record
        /// methods read them without null checks, so they must be set before any of those run.
        /// </summary>
        [Inject]
        public IAttackManager AttackManager { private get; set; }
        [Inject]
        public ITargetManager TargetManager { private get; set; }
        [Inject]
        public IContainer Container { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        [Inject]
        public IGameDataManager GameDataManager { private get; set; }
        [Inject]
        public IProfiles Profiles { protected get; set; }
        [Inject]
        public IPlanetManager PlanetManager { private get; set; }
        [Inject]
        public INdataContextFactory NDataContextFactory { private get; set; }
        [Inject]
        public ICooldownManager CooldownManager { private get; set; }
        [Inject]
        public IBattleStats BattleStats { protected get; set; }
        [Inject]
        public ConvertServerType ConvertServerType { private get; set; }

        [Inject]
        public IBattleDeckManager BattleDeckManager { protected get; set; }
        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }
        [Inject]
        public MainConnection MainConnection { protected get; set; }
        [Inject]
        public IAttackTerrainManager AttackTerrainManager { protected get; set; }
        //ДЛЯ ЛОГИРОВАНИЯ
        [Inject]
        public ITestLogger TestLogger { protected get; set; }
        /// <summary>
        /// PvP players added through AddPvpPlayer pile up here until the next recording starts.
        /// That recording passes the list to the replay and then clears it, so the next battle
        /// starts from an empty list.
        /// </summary>
        List<SavePvpUser> PvpUser = new List<SavePvpUser>();
        /// <summary>
        /// The replay being played back. Update, EndPlayRepley and AlignEventeTo0Frame read it, so
        /// PlayReplay must have set it first.
        /// </summary>
        public IReplayStructure CurrentPlayReplay { get; protected set; }
        /// <summary>
        /// True between the start of a recording and OnEndRecord. Each On* recording callback does
        /// nothing while this is false.
        /// </summary>
        public bool IsRecordReplay { get; private set; }
        public bool isPlayReplay;
        public bool isPvpReplay;
        /// <summary>
        /// While true, RecordTestReplay and RecordReplay return at once, so a replay being played
        /// back is never recorded over itself. Update also does nothing unless this is true.
        /// </summary>
        public bool IsPlayReplay
        {
            get { return isPlayReplay; }
            set { isPlayReplay = value; }
        }

        /// <summary>
        /// Recorded frames and playback both use this same counter from SpawnUnitManager.
        /// PlayReplay sets it to 0 so playback frames line up with the recorded ones.
        /// </summary>
        public int FixedUpdateCount
        {
            get
            {
                return SpawnUnitManager.FixedUpdateCount;
            }
        }

        private ru.albevex.orbix.attack.BattleEvent nearestEvent;
        private IReplayStructure currentRecordReplay;
        private int pvpPalyerCount;

        public ReplayManager()
        {

        }

        private RootContext GetRootContext()
        {
            return RootModel.instance.rootContext;
        }

        private UnitData GetUnitData(int unitId, int unitLevel)
        {
            return GameDataManager.GetUnit(unitId, unitLevel);
        }

        /// <summary>
        /// The flag and CurrentPlayReplay are set first, so the recording handlers see playback and
        /// skip it. Then the old planet is cleared, the defender planet is loaded as a PVPPlanet
        /// when IsPvp is 1 and as an EnemyPlanet otherwise, and unit levels, game state, seed and
        /// frame counter are reset. The after-loaded event and InitBattle run last.
        /// </summary>
        public void PlayReplay(IReplayStructure structure)
        {
            IsPlayReplay = true;
            Debug.Log("Play" + structure.TestId + " FrameEndButtle " + structure.FrameEndButtle);
            CurrentPlayReplay = structure;

            // почистить старую планету
            GameManager.OnBeforePlanetLoaded.TryCall();

            // загрузить планету
            if (structure.IsPvp == 1)
            {
                PlanetManager.Initialize<PVPPlanet>(structure.GetDefenderPlanet(), this.Profiles.CurrentPlanet.transform.parent);
            }
            else
            {
                PlanetManager.Initialize<EnemyPlanet>(structure.GetDefenderPlanet(), this.Profiles.CurrentPlanet.transform.parent);
            }

            MainMenuController.Instance.ChangeState(MainMenuState.Attack);
            // настроить уровни юнитов
            Profiles.CurrentProfile.SetUnitLevels(structure.GetDefenderPlanet().planet.unitsLevels);

            GetRootContext().AttackPVP.AttackPhase = 3; // атака робота

            // сбросить состояние гейммеджера
            GameManager.ChangeState(GameState.Attack);

            // Resets the positions that OnDropNextUnit and OnDropNextSpell use to index the
            // replay's drop and spell lists.
            dropedUnit = 0;
            dropedSpells = 0;

            MainMenuController.Instance.StopAllCoroutines();

            // сбросить состояние атакменеджера
            AttackManager.AttackRandom.Init(structure.Seed);
            SpawnUnitManager.FixedUpdateCount = 0;
            if (structure.IsPvp == 1)
            {
                // A stored player count of exactly 1 is passed as true. The sector indices set
                // here are then used for the town-hall levels below.
                AttackTerrainManager.InitPlayerAndEnemyIndex(structure.PvpPalyerCount == 1);
                AttackTerrainManager.InitBattle();
                SavePvpUser[] pvpUser = structure.GetPvpUser();
                // The levels are applied only when exactly two PvP users are stored. The first
                // user's thLvl goes to the player sector and the second's to the enemy sector, and
                // UpdateHP follows each level change.
                if (pvpUser.Count() == 2)
                {
                    Profiles.CurrentPlanet.GetSector(AttackTerrainManager.playerIndex).GetBuilding().SetLevelForEditMode(pvpUser[0].thLvl);
                    Profiles.CurrentPlanet.GetSector(AttackTerrainManager.enemyIndex).GetBuilding().SetLevelForEditMode(pvpUser[1].thLvl);
                    Profiles.CurrentPlanet.GetSector(AttackTerrainManager.playerIndex).GetBuilding().UpdateHP();
                    Profiles.CurrentPlanet.GetSector(AttackTerrainManager.enemyIndex).GetBuilding().UpdateHP();
                }
            }
            GameManager.OnAfterPlanetLoaded.TryCall();
            AttackManager.IsInAttack = false;
            AttackManager.InitBattle();
        }

        /// <summary>
        /// Shifts unit drops and spell uses so the earliest of them falls on frame 0, and shortens
        /// the end frame by the same amount. For example, drops at 120 and 150, a spell at 130 and
        /// an end of 900 give frame 120. That turns into drops at 0 and 30, a spell at 10 and an
        /// end of 780. Island and defence-building frames are not shifted.
        /// </summary>
        public void AlignEventeTo0Frame()
        {
            var unitDrops = CurrentPlayReplay.GetUnitDrop().ToList();
            var spellUses = CurrentPlayReplay.GetSpellUse().ToList();

            int frame = Mathf.Min(spellUses.Count > 0 ? spellUses.Min(s => s.frame) : int.MaxValue,
                                    unitDrops.Count > 0 ? unitDrops.Min(u => u.frame) : int.MaxValue);

            // With no drops and no spells, both minimums stay int.MaxValue. The whole end frame is
            // then used, which makes FrameEndButtle 0.
            if (frame == int.MaxValue) frame = CurrentPlayReplay.FrameEndButtle;

            for (int i = 0; i < unitDrops.Count; i++)
            {
                unitDrops[i].frame -= frame;
            }

            for (int i = 0; i < spellUses.Count; i++)
            {
                spellUses[i].frame -= frame;
            }

            CurrentPlayReplay.FrameEndButtle = CurrentPlayReplay.FrameEndButtle - frame;
        }

        /// <summary>
        /// In edit mode, a battle start records a test replay, and a battle end stops the menu
        /// coroutines and clears playback. Otherwise a battle start calls RecordReplay, and a
        /// server battle-info response starts playback through Play.
        /// </summary>
        public void OnInject()
        {
            if (Settings.IS_EDIT_MODE)
            {
                AttackManager.OnBattleEnded += () =>
                {
                    MainMenuController.Instance.StopAllCoroutines();
                    if (IsPlayReplay)
                    {
                        IsPlayReplay = false;
                    }
                };
                AttackManager.OnBattleBegan += RecordTestReplay;
            }
            else
            {
                //стоп записали бой
                AttackManager.OnBattleEnded += () =>
                {
                };
                //стартовали бой
                AttackManager.OnBattleBegan += RecordReplay;
                MainConnection.AddListener(typeof(generated.com.albevex.orbix.messages.pvp.RequestBattleInfoResponse), OnRequestBattleInfoResponse);
            }

        }

        /// <summary>
        /// The listener is registered for this response type only, but the runtime check still
        /// guards the cast before Play is called.
        /// </summary>
        private void OnRequestBattleInfoResponse(BasicCommand data)
        {
            if (data is generated.com.albevex.orbix.messages.pvp.RequestBattleInfoResponse)
            {
                Play((generated.com.albevex.orbix.messages.pvp.RequestBattleInfoResponse)data);
            }
        }

        private int dropedUnit;
        private int dropedSpells;
        private bool isPlayAllTest;

        /// <summary>
        /// Each call handles only the current fixed-update count. When it equals the end frame
        /// exactly, the replay is finished and checked. Otherwise every stored event stamped with
        /// this frame is dispatched. Events are matched by equality, so an event is dispatched only
        /// on a call made while the counter holds its exact frame.
        /// </summary>
        public void Update()
        {
            if (IsPlayReplay)
            {
                if (FixedUpdateCount == CurrentPlayReplay.FrameEndButtle)
                {
                    EndPlayRepley();
                }
                else
                {
                    // Each kind of event follows the same pattern: collect the entries for this
                    // frame, then pass each to SpawnUnitManager's RealUse method. A stored isEnemy
                    // of 1 becomes true.
                    var buildIslands = CurrentPlayReplay.GetBuildIsland().ToList();
                    List<SaveBuildIsland> islands = new List<SaveBuildIsland>();
                    for (int i = 0; i < buildIslands.Count; i++)
                    {
                        if (buildIslands[i].frame == FixedUpdateCount)
                        {
                            islands.Add(buildIslands[i]);
                        }
                    }
                    foreach (var saveIsland in islands)
                    {
                        SpawnUnitManager.RealUseIsland(new IslandUseQueueStructure(new Vector2(saveIsland.posX, saveIsland.posY),
                                                                                    saveIsland.lvl,
                                                                                    saveIsland.isEnemy == 1,
                                                                                    saveIsland.frame));
                    }
                    // дефы

                    var defenceBuildings = CurrentPlayReplay.GetBuildDefenceBuilding().ToList();
                    List<SaveBuildDefenceBuilding> defences = new List<SaveBuildDefenceBuilding>();
                    for (int i = 0; i < defenceBuildings.Count; i++)
                    {
                        if (defenceBuildings[i].frame == FixedUpdateCount)
                        {
                            defences.Add(defenceBuildings[i]);
                        }
                    }
                    foreach (var defenceBuilding in defences)
                    {
                        SpawnUnitManager.RealUseDefenceBuilding(new DefenceBuildingUseQueueStructure(new Vector2(defenceBuilding.PosX, defenceBuilding.PosY), 
                                                                                                    defenceBuilding.layerType, 
                                                                                                    defenceBuilding.id, 
                                                                                                    defenceBuilding.lvl,
                                                                                                    defenceBuilding.weaponId,
                                                                                                    defenceBuilding.weaponLvl,
                                                                                                    defenceBuilding.isEnemy == 1,
                                                                                                    defenceBuilding.frame));
                    }
                    //юниты
                    var unitDrops = CurrentPlayReplay.GetUnitDrop().ToList();
                    List<SaveUnitDrop> frameUnitDrops = new List<SaveUnitDrop>();
                    for (int i = 0; i < unitDrops.Count; i++)
                    {
                        if (unitDrops[i].frame == FixedUpdateCount)
                        {
                            frameUnitDrops.Add(unitDrops[i]);
                        }
                    }

                    foreach (var drop in frameUnitDrops)
                    {
                        var unitData = GetUnitData(drop.id, drop.level);
                        // Unit drops pass false as the third argument and -1 as the last one.
                        SpawnUnitManager.RealUseUnit(new UnitUseQueueStructure(GetUnitData(drop.id, drop.level), new Vector2(drop.PosX, drop.PosY), false, drop.isEnemy == 1, -1));
                    }

                    //спелы
                    var spellUses = new List<SaveSpellUse>();
                    // This null check covers only the spell list. The other lists are used without
                    // one.
                    if (CurrentPlayReplay.GetSpellUse() != null)
                    {
                        spellUses.AddRange(CurrentPlayReplay.GetSpellUse().ToList());
                    }
                    List<SaveSpellUse> frameSpellUses = new List<SaveSpellUse>();
                    for (int i = 0; i < spellUses.Count; i++)
                    {
                        if (spellUses[i].frame == FixedUpdateCount)
                        {
                            frameSpellUses.Add(spellUses[i]);
                        }
                    }


                    foreach (var spell in frameSpellUses)
                    {
                        // A recorded spell level above the current maximum is lowered before
                        // lookup. For example, a stored level 7 with a maximum of 5 looks up level
                        // 5. Find returns null when no spell matches both the type and the level.
                        int maxLevel = GameDataManager.GetMaxLevelSpell(spell.id);
                        if (spell.level > maxLevel)
                        {
                            spell.level = maxLevel;
                        }
                        var spellData = GameDataManager.GetSpells().Find(x => x.TypeID == spell.id && x.Level == spell.level);
                        SpawnUnitManager.RealUseSpell(new SpellUseQueueStructure(spellData,
                                                                               new Vector2(spell.PosX, spell.PosY), 
                                                                                spell.isEnemy == 1, 
                                                                               -1));
                    }
                }

            }
        }

        /// <summary>
        /// The run counts as passing only when the damage dealt to buildings and the units left
        /// both equal the values stored by OnEndRecord. A failure logs the stored and current
        /// values side by side. Playback is cleared before the next test is checked.
        /// </summary>
        private void EndPlayRepley()
        {
            bool isKillBuildingsHP = CurrentPlayReplay.DamageBuildingsHP == BattleStats.GetDamageBuilding(); ;
            bool IsLeftUnits = CurrentPlayReplay.LeftUnits == TargetManager.LeftUnits();
            if (!isKillBuildingsHP || !IsLeftUnits)
            {
                string log = string.Format("save LeftUnits = {0} current LeftUnits = {1}", CurrentPlayReplay.LeftUnits, TargetManager.LeftUnits());
                log += string.Format("\n save KillBuildingsHP = {0} current KillBuildingsHP = {1}", CurrentPlayReplay.DamageBuildingsHP, BattleStats.GetDamageBuilding());
                Debug.LogWarning("Replay" + CurrentPlayReplay.TestId + " Fail\n" + log);

            }
            else
            {
                Debug.LogWarning("Replay" + CurrentPlayReplay.TestId + " Ok");
            }
            IsPlayReplay = false;
            CheckNextTest();
        }

        /// <summary>
        /// Clearing the flag stops Update from dispatching. Invoking OnBattleEnded directly runs
        /// the end handlers, including the one OnInject registers in edit mode.
        /// </summary>
        public void StopReplay()
        {
            IsPlayReplay = false;
            AttackManager.OnBattleEnded.TryCall();
        }

        /// <summary>
        /// Test ids run from 0 to the number of TestData resources minus one. With 3 resources, id
        /// 0 moves to 1, 1 moves to 2, and after id 2 the chained run stops.
        /// </summary>
        private void CheckNextTest()
        {
            if (isPlayAllTest)
            {
                var testData = Resources.LoadAll("TestData");
                if (currentTestId < testData.Length - 1)
                {
                    PlayTest(currentTestId + 1);
                }
                else
                {
                    isPlayAllTest = false;
                }

            }
        }

        /// <summary>
        /// Nothing happens when there are no TestData resources. The flag is set after PlayTest
        /// returns, but before the replay can end in a later Update call.
        /// </summary>
        public void PlayAllTest(int startId = 0)
        {
            var testData = Resources.LoadAll("TestData");
            if (testData.Length > 0)
            {
                PlayTest(startId);
                isPlayAllTest = true;
            }
        }

        /// <summary>
        /// Shows the localized start message with the id. It stores the id so CheckNextTest can
        /// move on, then plays a replay built from that id.
        /// </summary>
        public void PlayTest(int id)
        {
            string s = string.Format(Localization.Get("StartTestMsg", true), id);
            MainMenuController.Instance.ShowMessageRed(s);
            currentTestId = id;
            IReplayStructure replay = new ReplayStructure(id);
            PlayReplay(replay);
        }

        /// <summary>
        /// Takes the spell use at position dropedSpells, looks up its data by type and level, and
        /// calls UseSpell. It then advances the position so the next call takes the following
        /// entry.
        /// </summary>
        private void OnDropNextSpell()
        {
            var drop = CurrentPlayReplay.GetSpellUse()[dropedSpells];
            var spell = GameDataManager.GetSpells().Find(x => x.TypeID == drop.id && x.Level == drop.level);
            SpawnUnitManager.UseSpell(spell, new Vector2(drop.PosX, drop.PosY), false, -1);
            dropedSpells++;
        }

        private int currentTestId = -1;

        /// <summary>
        /// Takes the unit drop at position dropedUnit and calls UseUnit with its data and position.
        /// It then advances the position. There is no bounds check, so a call past the last drop
        /// reads past the end of the list.
        /// </summary>
        private void OnDropNextUnit()
        {
            var drop = CurrentPlayReplay.GetUnitDrop()[dropedUnit];
            var unitData = GetUnitData(drop.id, drop.level);
            SpawnUnitManager.UseUnit(GetUnitData(drop.id, drop.level), new Vector2(drop.PosX, drop.PosY), false, false, -1, 1);
            dropedUnit++;
        }

        public void Play(generated.com.albevex.orbix.messages.pvp.RequestBattleInfoResponse battleInfo)
        {
            IReplayStructure replay = new ReplayStructure(battleInfo);
            PlayReplay(replay);
        }

        /// <summary>
        /// Starts an edit-mode recording with the same content as RecordReplay. Each level is cast
        /// to byte, so a level above 255 would not keep its value. IsPvp is 0 for missions and 1
        /// otherwise.
        /// </summary>
        public void RecordTestReplay()
        {
            if (!IsPlayReplay)
            {

                currentRecordReplay = new ReplayStructure();
                currentRecordReplay.PvpPalyerCount = pvpPalyerCount;
                currentRecordReplay.SetPvpUser(PvpUser);
                PvpUser.Clear();
                // IsMissions gives 0, any other attack gives 1. PlayReplay later uses 1 to choose
                // a PVPPlanet.
                currentRecordReplay.IsPvp = AttackManager.IsMissions ? 0 : 1;
                currentRecordReplay.Seed = AttackManager.AttackRandom.GetSeed();
                byte[] units = Profiles.CurrentProfile.UnitLevels.Select(x => (byte)x).ToArray();

                byte[] weapons = Profiles.CurrentProfile.WeaponLevels.Select(x => (byte)x).ToArray();
                byte[] spells = Profiles.CurrentProfile.SpellLevels.Select(x => (byte)x).ToArray();

                int[] spellCards = BattleDeckManager.GetSpellCardCounts();
                int[] unitCards = BattleDeckManager.GetUnitCardCounts();
                int[] weaponCards = BattleDeckManager.GetWeaponCardCounts();

                var recordPlanet = ConvertServerType.ConvertToServerUserProfileStructure(Profiles.CurrentPlanet, 0);
                recordPlanet.planet.unitsLevels = units;
                recordPlanet.planet.weaponsLevels = weapons;
                recordPlanet.planet.spellsLevels = spells;
                recordPlanet.planet.weaponsCardCounts = weaponCards;
                recordPlanet.planet.unitsCardCounts = unitCards;
                recordPlanet.planet.spellsCardCounts = spellCards;
                currentRecordReplay.SetDefenderPlanet(recordPlanet);
                // From here on, the On* callbacks append events until OnEndRecord clears the flag.
                IsRecordReplay = true;
            }
        }



        /// <summary>
        /// Records the live-game battle start. The planet is converted before the level arrays are
        /// copied over its unit, weapon and spell levels and card counts. The seed captured here is
        /// the one PlayReplay feeds back into AttackRandom.
        /// </summary>
        public void RecordReplay()
        {
            if (!IsPlayReplay)
            {
                var recordPlanet = ConvertServerType.ConvertToServerUserProfileStructure(Profiles.CurrentPlanet, 0);
                byte[] units = Profiles.CurrentProfile.UnitLevels.Select(x => (byte)x).ToArray();

                byte[] weapons = Profiles.CurrentProfile.WeaponLevels.Select(x => (byte)x).ToArray();
                byte[] spells = Profiles.CurrentProfile.SpellLevels.Select(x => (byte)x).ToArray();
                int[] spellCards = BattleDeckManager.GetSpellCardCounts();
                int[] unitCards = BattleDeckManager.GetUnitCardCounts();
                int[] weaponCards = BattleDeckManager.GetWeaponCardCounts();
                currentRecordReplay = new ReplayStructure();
                currentRecordReplay.SetPvpUser(PvpUser);
                PvpUser.Clear();
                currentRecordReplay.PvpPalyerCount = pvpPalyerCount;

                recordPlanet.planet.unitsLevels = units;
                recordPlanet.planet.weaponsLevels = weapons;
                recordPlanet.planet.spellsLevels = spells;
                recordPlanet.planet.weaponsCardCounts = weaponCards;
                recordPlanet.planet.unitsCardCounts = unitCards;
                recordPlanet.planet.spellsCardCounts = spellCards;
                currentRecordReplay.SetDefenderPlanet(recordPlanet);
                currentRecordReplay.Seed = AttackManager.AttackRandom.GetSeed();
                currentRecordReplay.IsPvp = AttackManager.IsMissions ? 0 : 1;
                IsRecordReplay = true;
            }
        }

        /// <summary>
        /// Stores an island build with its level, position and frame. The bool is stored as 1 or 0.
        /// </summary>
        public void OnBuidIsland(int lvl, bool isEnemy, Vector2 pos, int frame)
        {
            if (IsRecordReplay)
            {
                currentRecordReplay.AddBuildIsland(new SaveBuildIsland()
                {
                    lvl = lvl,
                    isEnemy = isEnemy ? 1 : 0,
                    posX = pos[0],
                    posY = pos[1],
                    frame = frame
                });
            }
        }

        /// <summary>
        /// Stores a defence building with its weapon, layer, position and frame. Update passes
        /// these fields back in the same order into a DefenceBuildingUseQueueStructure.
        /// </summary>
        public void OnBuildDefenceBuilding(int id, int lvl, int weaponId, int weaponLvl, int layerType, float posX, float posY, int frame, bool isEnemy)
        {
            if (IsRecordReplay)
            {
                currentRecordReplay.AddBuildDefenceBuilding(new SaveBuildDefenceBuilding()
                {
                    id = id,
                    lvl = lvl,
                    weaponId = weaponId,
                    weaponLvl = weaponLvl,
                    isEnemy = isEnemy ? 1 : 0,
                    layerType = layerType,
                    PosX = posX,
                    PosY = posY,
                    frame = frame
                });
            }
        }

        /// <summary>
        /// Only generators whose index differs from the player's sector index are recorded.
        /// </summary>
        public void OnAddGenerator(int index, float perSecond)
        {
            if (IsRecordReplay)
            {
                if (index != AttackTerrainManager.playerIndex)
                {
                    currentRecordReplay.AddGenerator(new SaveAddGenerator()
                    {
                        index = index,
                        perSecond = perSecond
                    });
                }
            }
        }

        /// <summary>
        /// The fixedUpdate frame is what playback matches against. The elapsed time is stored
        /// alongside it but is not used by Update.
        /// </summary>
        public void OnDropUnit(UnitData unit, Vector2 pos, float elapsedTime, int fixedUpdate, bool isEnemy)
        {
            if (IsRecordReplay)
            {
                currentRecordReplay.AddUnitDrops(new SaveUnitDrop()
                {
                    id = unit.TypeID,
                    level = unit.Level,
                    PosX = pos.x,
                    PosY = pos.y,
                    time = elapsedTime,
                    frame = fixedUpdate,
                    isEnemy = isEnemy ? 1 : 0
                });
            }
        }

        /// <summary>
        /// Stores the spell's type and level rather than its data object. Update looks the data up
        /// again by those two values.
        /// </summary>
        public void OnUseSpell(SpellData spell, Vector2 pos, float elapsedTime, int fixedUpdate, bool isEnemy)
        {
            if (IsRecordReplay)
            {
                currentRecordReplay.AddSpellUses(new SaveSpellUse()
                {
                    id = spell.TypeID,
                    level = spell.Level,
                    PosX = pos.x,
                    PosY = pos.y,
                    time = elapsedTime,
                    frame = fixedUpdate,
                    isEnemy = isEnemy ? 1 : 0
                });
            }
        }

        /// <summary>
        /// Stores the final numbers that EndPlayRepley checks against, along with the start HP. The
        /// current fixed-update count becomes the frame at which playback ends.
        /// </summary>
        public void OnEndRecord()
        {
            if (IsRecordReplay)
            {
                currentRecordReplay.StartBuildingsHP = BattleStats.GetStartBuildingsHP(); ;
                currentRecordReplay.DamageBuildingsHP = BattleStats.GetDamageBuilding();
                currentRecordReplay.FrameEndButtle = SpawnUnitManager.FixedUpdateCount;
                currentRecordReplay.LeftUnits = TargetManager.LeftUnits();
                IsRecordReplay = false;
            }
        }

        public void SetSpeed1()
        {
            // Time.timeScale speeds up Unity time and with it the fixed-update steps. Playback is
            // counted in fixed steps, so it runs faster but stays in step with the recording.
            Time.timeScale = 1;
        }

        public void SetSpeed2()
        {
            Time.timeScale = 2;
        }

        public void SetSpeed4()
        {
            Time.timeScale = 4;
        }

        /// <summary>
        /// Saves only a finished recording. Nothing is saved while recording is still running or
        /// before any recording exists.
        /// </summary>
        public void SaveLastReplay()
        {
            if (!IsRecordReplay && currentRecordReplay != null)
            {
                currentRecordReplay.Save();
            }
        }

        /// <summary>
        /// Converts the recorded unit drops into message structures. The type id is cast to byte.
        /// With no recording, an empty array is returned.
        /// </summary>
        public generated.com.albevex.orbix.messages.structures.UnitDrop[] GetUnitDrop()
        {
            List<generated.com.albevex.orbix.messages.structures.UnitDrop> drops = new List<generated.com.albevex.orbix.messages.structures.UnitDrop>();
            if (currentRecordReplay != null)
            {
                foreach (var drop in currentRecordReplay.GetUnitDrop())
                {
                    drops.Add(new generated.com.albevex.orbix.messages.structures.UnitDrop()
                    {
                        unitTypeId = (byte)drop.id,
                        x = drop.PosX,
                        y = drop.PosY,
                        level = drop.level,
                        frame = drop.frame
                    });
                }
            }
            return drops.ToArray();
        }

        /// <summary>
        /// Converts the recorded spell uses in the same way, with the type id cast to byte. With no
        /// recording, the array is empty.
        /// </summary>
        public generated.com.albevex.orbix.messages.structures.SpellUse[] GetSpellUse()
        {
            List<generated.com.albevex.orbix.messages.structures.SpellUse> spells = new List<generated.com.albevex.orbix.messages.structures.SpellUse>();
            if (currentRecordReplay != null)
            {
                foreach (var spell in currentRecordReplay.GetSpellUse())
                {
                    spells.Add(new generated.com.albevex.orbix.messages.structures.SpellUse()
                    {
                        typeId = (byte)spell.id,
                        level = spell.level,
                        x = spell.PosX,
                        y = spell.PosY,
                        frame = spell.frame
                    });
                }
            }
            return spells.ToArray();
        }

        /// <summary>
        /// Stored until the next recording copies it into PvpPalyerCount. PlayReplay passes true to
        /// the terrain manager when that count is 1.
        /// </summary>
        public void SetPvpPalyerCount(int pvpPalyerCount)
        {
            this.pvpPalyerCount = pvpPalyerCount;
        }

        /// <summary>
        /// Adds a PvP user with the given town-hall level. Users are kept in the order added, and
        /// playback treats the first as the player and the second as the enemy.
        /// </summary>
        public void AddPvpPlayer( int thLvl)
        {
            PvpUser.Add(new SavePvpUser()
            {
                thLvl = thLvl
            });
        }
    }
}

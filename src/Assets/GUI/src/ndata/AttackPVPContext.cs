/*
 * Drives the in-battle attack screen. It exposes bindable values for mana, town hall health,
 * stars, cups and zoom, holds two card hands, and turns map clicks into unit, spell, island and
 * defence-building placements. OnInject subscribes to battle, planet, input, selection and stats
 * events, and Init rebuilds both hands from a seeded shuffle before a battle. Each play goes
 * through UseCard, which spends mana and refills the played slot from the cards queued behind the
 * visible ones, while the placement itself is either done locally or sent to the PVP stream.
 * OnBattleBegan attaches to both town halls, and OnBattleEnded detaches them and fills the victory
 * screen.
 */
using Assets.Common.Extensions;
using EZData;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.test;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using src.Windows.BattleDeckSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ISectorUIManager = src.Interfaces.ISectorUIManager;

namespace Assets.GUI.src.ndata
{
    public class AttackPVPContext : Context, IInitialize
    {
        /// <summary>
        /// Number of attack slots shown at once. InitCards fills at most this many, and UseCard
        /// treats list positions from here on as the queue that refills a played slot.
        /// </summary>
        public static int CARD_COUNT = 3;
        /// <summary>
        /// Number of defence slots. InitCards pads AvailableDefence with locked placeholders up to
        /// this count, and the lock cooldowns address slots 0 and 1 by position.
        /// </summary>
        public static int DEF_CARD_COUNT = 2;

        /// <summary>
        /// Init clears this at the start of each battle, and nothing else in this class fills it.
        /// </summary>
        private readonly Collection<PriceContext> _privateResources = new Collection<PriceContext>();

        [Inject] public IAttackManager AttackManager { get; set; }
        [Inject] public IGameManager GameManager { get; set; }
        [Inject] public IInputManager InputManager { private get; set; }
        [Inject] public IBattleStats BattleStats { get; set; }

        [Inject] public INdataContextFactory NDataContextFactory { private get; set; }
        [Inject] public IGameDataManager GameDataManager { protected get; set; }
        [Inject] public IUserProfileManager UserProfileManager { protected get; set; }
        [Inject] public ITargetManager TargetManager { private get; set; }
        [Inject] public ISpawnUnitManager SpawnUnitManager { get; set; }
        [Inject] public SectorUIManager SectorUIManager { protected get; set; }
        [Inject] public IProfiles Profiles { private get; set; }
        [Inject] public ISectorUIManager SectorUiManager { private get; set; }
        [Inject] public IPvpStreamManager PvpStreamManager { private get; set; }
        [Inject] public IAttackTerrainManager AttackTerrainManager { private get; set; }
        [Inject] public IFreeCooldownManager FreeCooldownManager { private get; set; }
        [Inject] public IManaGeneratorManager ManaGeneratorManager { private get; set; }
        [Inject] public IReplayManager ReplayManager { private get; set; }
        [Inject] public IPvpConnectionController PvpConnectionController { private get; set; }
        [Inject] public IPvpConnection PvpConnection { private get; set; }
        [Inject] public ISoundManager SoundManager {private get ;set ;}
        [Inject] public IPlatformDependent PlatformDependent {private get; set;}
        [Inject] public ITutorialController TutorialController {private get ;set ;}

        /// <summary>
        /// Built through the context factory when the first battle ends, then reused and
        /// re-initialised with the battle stats each time.
        /// </summary>
        public readonly VariableContext<AttackVictoryScreenContext> VictoryScreenEzVariableContext = new VariableContext<AttackVictoryScreenContext>();
        private readonly Property<int> _privateAttackPhaseProperty = new Property<int>();
        private readonly Property<string> _privateStatusKeyProperty = new Property<string>();
        private readonly Property<int> _privateManaCountProperty = new Property<int>();
        private readonly Property<float> _privateManaPCTProperty = new Property<float>();
        private readonly Property<float> _privateManaPCTIntProperty = new Property<float>();
        private readonly Property<float> _privateManaCountFloatProperty = new Property<float>();
        private readonly Property<bool> _privateShowDeckProperty = new Property<bool>();
        private readonly Collection<AttackCardItemContext> _privateAvailableCard = new Collection<AttackCardItemContext>();
        private readonly Collection<AttackCardItemContext> _privateAvailableDefence = new Collection<AttackCardItemContext>();
        private readonly Property<float> _privateTerrainPCTProperty = new Property<float>();
        private readonly Property<string> _privateStrTerrainPCTProperty = new Property<string>();
        private readonly Property<float> _privateEnemyTerrainPCTProperty = new Property<float>();
        private readonly Property<string> _privateEnemyStrTerrainPCTProperty = new Property<string>();
        private readonly Property<float> _privateProgressLockBuildingProperty = new Property<float>();
        private readonly Property<float> _privateProgressLockBuildingSecontProperty = new Property<float>();
        private readonly Property<int> _privatePlayerStarsProperty = new Property<int>();
        private readonly Property<int> _privateEnemyStarsProperty = new Property<int>();
        private readonly Property<float> _privatePlayerTHLifePCTProperty = new Property<float>();
        private readonly Property<float> _privateEnemyTHLifePCTProperty = new Property<float>();
        private readonly Property<int> _privateEnemyHPProperty = new Property<int>();
        private readonly Property<int> _privatePlayerHPProperty = new Property<int>();
        private readonly Property<int> _privateCountManaGenProperty = new Property<int>();
        private readonly Property<float> _privateManaGenPerSecProperty = new Property<float>();
        private readonly Property<float> _privateMultiplicatorManaGenProperty = new Property<float>();
        private readonly Property<int> _privateDamagePercentProperty = new Property<int>();
        private readonly Property<int> _privateDamagePercentPlayerProperty = new Property<int>();
        private readonly Property<int> _privateDamagePercentEnemyProperty = new Property<int>();
        public readonly VariableContext<PlayerContext> PlayerOfCurrentPlanetEzVariableContext = new VariableContext<PlayerContext>();
        private readonly Property<int> _privateStarsCountProperty = new Property<int>();
        private readonly Property<bool> _privateIsPVPProperty = new Property<bool>();
        private readonly Property<int> _privatePlayerCupsProperty = new Property<int>();
        private readonly Property<int> _privateEnemyCupsProperty = new Property<int>();
        private readonly Property<string> _privatePlayerNameProperty = new Property<string>();
        private readonly Property<string> _privateEnemyNameProperty = new Property<string>();
        private readonly Property<int> _privateCupsResultProperty = new Property<int>();
        private readonly Property<int> _privateShipIdProperty = new Property<int>();
        private readonly Property<string> _privateShipIconProperty = new Property<string>();
        private readonly Property<bool> _privateShowSmilesProperty = new Property<bool>();
        private readonly Property<bool> _privateShowSmilesBtnProperty = new Property<bool>();
        private readonly Property<float> _privateZoomValProperty = new Property<float>();
        private readonly Property<Transform> _privateCardFromPosTransformProperty = new Property<Transform>();

        /// <summary>
        /// Receives the injected BattleStats in OnBattleEnded and is assigned nowhere else in this
        /// class.
        /// </summary>
        public IBattleStats AttackBattleStats { get; set; }
        /// <summary>
        /// CheckMana raises this whenever a card costs more than ManaCount; the click handler also
        /// shows its own red message in that case.
        /// </summary>
        public Action OnNotManaEnough { get; set; }
        /// <summary>
        /// Raised on every HP change of the player's town hall while ConnectTH's subscription is
        /// active, before the HP values are updated.
        /// </summary>
        public Action OnPlayerTHDamage { get; set; }
        public Action OnEnemyTHDamage { get; set; }

        /// <summary>
        /// Input adapters taken from the input manager in OnInject; nothing in this class
        /// unsubscribes their click and zoom events.
        /// </summary>
        SelectionAdapter adapter;
        ZoomAdapter zoomAdapter;
        /// <summary>
        /// Town halls found by ConnectTH. They are non-null only between a successful ConnectTH and
        /// OnBattleEnded, which unsubscribes and then clears them.
        /// </summary>
        ITownHallBuilding playerTH;
        ITownHallBuilding enemyTH;

        /// <summary>
        /// Shortcut to the MainMenuController singleton, read again on each access.
        /// </summary>
        MainMenuController mmController
        {
            get { return MainMenuController.Instance; }
        }
        /// <summary>
        /// Full attack deck in play order. The first CARD_COUNT entries back the visible slots, and
        /// the rest is a queue that UseCard draws from and appends to.
        /// </summary>
        List<AttackCardItemContext> attackCards = new List<AttackCardItemContext>();
        /// <summary>
        /// Same layout for defence cards, with DEF_CARD_COUNT visible entries.
        /// </summary>
        List<AttackCardItemContext> defenceCards = new List<AttackCardItemContext>();
       

        public Collection<PriceContext> Resources { get { return _privateResources; } }
        public AttackVictoryScreenContext VictoryScreen { get { return VictoryScreenEzVariableContext.Value; } set { VictoryScreenEzVariableContext.Value = value; } }
        public Property<int> AttackPhaseProperty { get { return _privateAttackPhaseProperty; } }
        /// <summary>
        /// Init sets this to 0. It becomes 1 when a live battle begins, 3 when a replay begins, 6
        /// when a PVP battle ends and 2 when any other battle ends; EndBattle acts only in phase 1.
        /// </summary>
        public int AttackPhase { get { return AttackPhaseProperty.GetValue(); } set { AttackPhaseProperty.SetValue(value); } }
        public Property<string> StatusKeyProperty { get { return _privateStatusKeyProperty; } }
        public string StatusKey { get { return StatusKeyProperty.GetValue(); } set { StatusKeyProperty.SetValue(value); } }
        public Property<int> ManaCountProperty { get { return _privateManaCountProperty; } }
        /// <summary>
        /// CheckMana and IsAvailableCardForMana compare card costs against this value. This class
        /// never writes it; it spends mana only through ManaGeneratorManager.
        /// </summary>
        public int ManaCount { get { return ManaCountProperty.GetValue(); } set { ManaCountProperty.SetValue(value); } }
        public Property<float> ManaPCTProperty { get { return _privateManaPCTProperty; } }
        public float ManaPCT { get { return ManaPCTProperty.GetValue(); } set { ManaPCTProperty.SetValue(value); } }
        public Property<float> ManaPCTIntProperty { get { return _privateManaPCTIntProperty; } }
        public float ManaPCTInt { get { return ManaPCTIntProperty.GetValue(); } set { ManaPCTIntProperty.SetValue(value); } }
        public Property<float> ManaCountFloatProperty { get { return _privateManaCountFloatProperty; } }
        public float ManaCountFloat { get { return ManaCountFloatProperty.GetValue(); } set { ManaCountFloatProperty.SetValue(value); } }
        public Property<bool> ShowDeckProperty { get { return _privateShowDeckProperty; } }
        /// <summary>
        /// Показывает, доступны ли логу игрока карты атаки и защиты.
        /// </summary>
        public bool ShowDeck { get { return ShowDeckProperty.GetValue(); } set { ShowDeckProperty.SetValue(value); } }
        public Collection<AttackCardItemContext> AvailableCard { get { return _privateAvailableCard; } }
        public Collection<AttackCardItemContext> AvailableDefence { get { return _privateAvailableDefence; } }
        public Property<float> TerrainPCTProperty { get { return _privateTerrainPCTProperty; } }
        public float TerrainPCT { get { return TerrainPCTProperty.GetValue(); } set { TerrainPCTProperty.SetValue(value); } }
        public Property<string> StrTerrainPCTProperty { get { return _privateStrTerrainPCTProperty; } }
        public string StrTerrainPCT { get { return StrTerrainPCTProperty.GetValue(); } set { StrTerrainPCTProperty.SetValue(value); } }
        public Property<float> EnemyTerrainPCTProperty { get { return _privateEnemyTerrainPCTProperty; } }
        public float EnemyTerrainPCT { get { return EnemyTerrainPCTProperty.GetValue(); } set { EnemyTerrainPCTProperty.SetValue(value); } }
        public Property<string> EnemyStrTerrainPCTProperty { get { return _privateEnemyStrTerrainPCTProperty; } }
        public string EnemyStrTerrainPCT { get { return EnemyStrTerrainPCTProperty.GetValue(); } set { EnemyStrTerrainPCTProperty.SetValue(value); } }
        public Property<float> ProgressLockBuildingProperty { get { return _privateProgressLockBuildingProperty; } }
        /// <summary>
        /// Remaining fraction of the first defence slot's lock, running from 1 down to 0. Any
        /// non-zero value makes TryUseDefenceCard refuse building cards from slot 0, so the
        /// cooldown's completion handler must reset it to 0.
        /// </summary>
        public float ProgressLockBuilding { get { return ProgressLockBuildingProperty.GetValue(); } set { ProgressLockBuildingProperty.SetValue(value); } }
        public Property<float> ProgressLockBuildingSecontProperty { get { return _privateProgressLockBuildingSecontProperty; } }
        /// <summary>
        /// Same as ProgressLockBuilding, but for building cards whose Num is not 0.
        /// </summary>
        public float ProgressLockBuildingSecont { get { return ProgressLockBuildingSecontProperty.GetValue(); } set { ProgressLockBuildingSecontProperty.SetValue(value); } }
        /// <summary>
        /// Количество звёзд, которые имеет игрок.
        /// </summary>
        public Property<int> PlayerStarsProperty { get { return _privatePlayerStarsProperty; } }
        /// <summary>
        /// Количество звёзд, которые имеет игрок.
        /// </summary>
        public int PlayerStars { get { return PlayerStarsProperty.GetValue(); } set { PlayerStarsProperty.SetValue(value); } }
        /// <summary>
        /// Количество звёзд, которые имеет враг.
        /// </summary>
        public Property<int> EnemyStarsProperty { get { return _privateEnemyStarsProperty; } }
        /// <summary>
        /// Количество звёзд, которые имеет враг.
        /// </summary>
        public int EnemyStars { get { return EnemyStarsProperty.GetValue(); } set { EnemyStarsProperty.SetValue(value); } }
        public Property<float> PlayerTHLifePCTProperty { get { return _privatePlayerTHLifePCTProperty; } }
        /// <summary>
        /// Current HP over maximum HP of the player's town hall, set by ChangePlayerHP.
        /// </summary>
        public float PlayerTHLifePCT { get { return PlayerTHLifePCTProperty.GetValue(); } set { PlayerTHLifePCTProperty.SetValue(value); } }
        public Property<float> EnemyTHLifePCTProperty { get { return _privateEnemyTHLifePCTProperty; } }
        public float EnemyTHLifePCT { get { return EnemyTHLifePCTProperty.GetValue(); } set { EnemyTHLifePCTProperty.SetValue(value); } }
        public Property<int> EnemyHPProperty { get { return _privateEnemyHPProperty; } }
        public int EnemyHP { get { return EnemyHPProperty.GetValue(); } set { EnemyHPProperty.SetValue(value); } }
        public Property<int> PlayerHPProperty { get { return _privatePlayerHPProperty; } }
        public int PlayerHP { get { return PlayerHPProperty.GetValue(); } set { PlayerHPProperty.SetValue(value); } }
        public Property<int> CountManaGenProperty { get { return _privateCountManaGenProperty; } }
        public int CountManaGen { get { return CountManaGenProperty.GetValue(); } set { CountManaGenProperty.SetValue(value); } }
        public Property<float> ManaGenPerSecProperty { get { return _privateManaGenPerSecProperty; } }
        public float ManaGenPerSec { get { return ManaGenPerSecProperty.GetValue(); } set { ManaGenPerSecProperty.SetValue(value); } }
        public Property<float> MultiplicatorManaGenProperty { get { return _privateMultiplicatorManaGenProperty; } }
        public float MultiplicatorManaGen { get { return MultiplicatorManaGenProperty.GetValue(); } set { MultiplicatorManaGenProperty.SetValue(value); } }
        public Property<int> DamagePercentProperty { get { return _privateDamagePercentProperty; } }
        /// <summary>
        /// BattleStats reports damage as a fraction that is floored to a whole percent, so 0.457
        /// becomes 45.
        /// </summary>
        public int DamagePercent { get { return DamagePercentProperty.GetValue(); } set { DamagePercentProperty.SetValue(value); } }
        public Property<int> DamagePercentPlayerProperty { get { return _privateDamagePercentPlayerProperty; } }
        /// <summary>
        /// Damage the player has dealt, derived from the enemy town hall's remaining life.
        /// </summary>
        public int DamagePercentPlayer { get { return DamagePercentPlayerProperty.GetValue(); } set { DamagePercentPlayerProperty.SetValue(value); } }
        public Property<int> DamagePercentEnemyProperty { get { return _privateDamagePercentEnemyProperty; } }
        public int DamagePercentEnemy { get { return DamagePercentEnemyProperty.GetValue(); } set { DamagePercentEnemyProperty.SetValue(value); } }
        public PlayerContext PlayerOfCurrentPlanet { get { return PlayerOfCurrentPlanetEzVariableContext.Value; } set { PlayerOfCurrentPlanetEzVariableContext.Value = value; } }
        public Property<int> StarsCountProperty { get { return _privateStarsCountProperty; } }
        /// <summary>
        /// Mirrors the BattleStats star count. The star sound depends on the value held before each
        /// update.
        /// </summary>
        public int StarsCount { get { return StarsCountProperty.GetValue(); } set { StarsCountProperty.SetValue(value); } }
        public Property<bool> IsPVPProperty { get { return _privateIsPVPProperty; } }
        public bool IsPVP { get { return IsPVPProperty.GetValue(); } set { IsPVPProperty.SetValue(value); } }
        public Property<int> PlayerCupsProperty { get { return _privatePlayerCupsProperty; } }
        public int PlayerCups { get { return PlayerCupsProperty.GetValue(); } set { PlayerCupsProperty.SetValue(value); } }
        public Property<int> EnemyCupsProperty { get { return _privateEnemyCupsProperty; } }
        public int EnemyCups { get { return EnemyCupsProperty.GetValue(); } set { EnemyCupsProperty.SetValue(value); } }
        public Property<string> PlayerNameProperty { get { return _privatePlayerNameProperty; } }
        public string PlayerName { get { return PlayerNameProperty.GetValue(); } set { PlayerNameProperty.SetValue(value); } }
        public Property<string> EnemyNameProperty { get { return _privateEnemyNameProperty; } }
        public string EnemyName { get { return EnemyNameProperty.GetValue(); } set { EnemyNameProperty.SetValue(value); } }
        public Property<int> CupsResultProperty { get { return _privateCupsResultProperty; } }
        public int CupsResult { get { return CupsResultProperty.GetValue(); } set { CupsResultProperty.SetValue(value); } }
        public Property<int> ShipIdProperty { get { return _privateShipIdProperty; } }
        public int ShipId { get { return ShipIdProperty.GetValue(); } set { ShipIdProperty.SetValue(value); } }
        public Property<string> ShipIconProperty { get { return _privateShipIconProperty; } }
        public string ShipIcon { get { return ShipIconProperty.GetValue(); } set { ShipIconProperty.SetValue(value); } }
        public Property<bool> ShowSmilesProperty { get { return _privateShowSmilesProperty; } }
        public bool ShowSmiles { get { return ShowSmilesProperty.GetValue(); } set { ShowSmilesProperty.SetValue(value); } }
        public Property<bool> ShowSmilesBtnProperty { get { return _privateShowSmilesBtnProperty; } }
        public bool ShowSmilesBtn { get { return ShowSmilesBtnProperty.GetValue(); } set { ShowSmilesBtnProperty.SetValue(value); } }
        public Property<float> ZoomValProperty { get { return _privateZoomValProperty; } }
        /// <summary>
        /// Linked both ways with the planet zoomer. Writes are pushed to the zoomer through
        /// OnChangeZoomValProperty, and zoom gestures copy the zoomer's value back; both steps act
        /// only while the value lies between 0.2 and 0.8.
        /// </summary>
        public float ZoomVal { get { return ZoomValProperty.GetValue(); } set { ZoomValProperty.SetValue(value); } }
        public Property<Transform> CardFromPosTransformProperty { get { return _privateCardFromPosTransformProperty; } }
        public Transform CardFromPosTransform { get { return CardFromPosTransformProperty.GetValue(); } set { CardFromPosTransformProperty.SetValue(value); } }

        /// <summary>
        /// Resets the screen for a new battle: it hides smiles, rebuilds both hands, sets phase 0
        /// and copies names and cups from the PVP connection. PlayerOfCurrentPlanet must already be
        /// set, because its rating and name are written here.
        /// </summary>
        public void Init()
        {
            HideSmiles();
            // InitCards reads PvpConnectionController.Seed, so the hands depend on the seed the
            // connection holds at this moment.
            InitCards();
            AttackPhase = 0;
            IsPVP = AttackManager.IsPVP;
            if (PlayerOfCurrentPlanet.Rating < 0) PlayerOfCurrentPlanet.Rating = 0;
            EnemyName = PvpConnectionController.EnemyName;
            EnemyCups = PvpConnectionController.EnemyCups;
            PlayerName = PvpConnectionController.PlayerName;
            PlayerCups = PvpConnectionController.PlayerCups;
            PlayerOfCurrentPlanet.Name = PlayerName;
            PlayerOfCurrentPlanet.Rating = PlayerCups;
            ShowSmilesBtn = true;
            Resources.Clear();
        }

        /// <summary>
        /// Attaches the event handlers once dependencies are injected. Each call adds every handler
        /// again, so it should run once per instance.
        /// </summary>
        public void OnInject()
        {
            AttackManager.OnBattleBegan += OnBattleBegan;
            AttackManager.OnBattleEnded += OnBattleEnded;
            GameManager.OnBeforePlanetLoaded += OnBeforePlanetLoaded;
            adapter = InputManager.GetAdapter<SelectionAdapter>();
            adapter.OnClick += AdapterOnOnClick;
            zoomAdapter = InputManager.GetAdapter<ZoomAdapter>();
            zoomAdapter.OnZoom += AdapterZoom;
            zoomAdapter.OnZoomBegin += AdapterZoomBegin;
            zoomAdapter.OnZoomEnded += AdapterZoomEnded;
            // Keeps at most one card selected across both hands: choosing a card in one hand
            // clears the other. The -1 test stops the cleared collection's own handler from
            // clearing back.
            AvailableCard.OnSelectionChange += () =>
            {
                if (AvailableCard.SelectedIndex != -1)
                    AvailableDefence.SelectItem(-1);
            };
            AvailableDefence.OnSelectionChange += () =>
            {
                if (AvailableDefence.SelectedIndex != -1)
                    AvailableCard.SelectItem(-1);
            };
            BattleStats.OnChangeDamagePercent += v => { DamagePercent = Mathf.FloorToInt(v * 100); };
            BattleStats.OnChangeStars += v =>
            {
                // The count is read before it is replaced, so the sound plays only when at least
                // one star was already counted; the change from 0 to 1 is silent.
                if (StarsCount > 0)
                {
                    SoundManager.PlayOnce(SoundTrigger.Star_Get, true);
                }
                StarsCount = v;
            };
            ZoomValProperty.OnChange += OnChangeZoomValProperty;
        }

        /// <summary>
        /// Has every visible card in both hands, locked placeholders included, recompute its own
        /// colour through InitCardColor.
        /// </summary>
        public void CheckCardColor()
        {
            for (var i = 0; i < AvailableCard.Count; i++)
            {
               AvailableCard.GetItem(i).InitCardColor();
            }
            
            for (var i = 0; i < AvailableDefence.Count; i++)
            {
               AvailableDefence.GetItem(i).InitCardColor();
            }
        }

        /// <summary>
        /// Starts the battle UI: it picks the phase, shows the deck, starts the countdown, attaches
        /// the town hall handlers, clears the first slot's lock and resets the camera zoom to 0.3.
        /// </summary>
        private void OnBattleBegan()
        {
            // A replay flagged by either the replay manager or the connection controller gets
            // phase 3 instead of 1; OnBattleEnded clears the controller's flag afterwards.
            if (!ReplayManager.IsPlayReplay && !PvpConnectionController.IsPlayReplay)
                AttackPhase = 1;
            else
                AttackPhase = 3;
            StatusKey = "AttackEndsInText";
            ShowDeck = true;
            UpdateAttackCountdown();
            ConnectTH();
            ProgressLockBuilding = 0f;
            ProgressLockBuildingSecont = 0f;
            // Removes the first slot's lock cooldown left from a previous battle. The two progress
            // values were zeroed just above, so TryUseDefenceCard sees no lock on either slot.
            FreeCooldownManager.RemoveCooldown(cooldownLockBtn);
            // ZoomVal is set first and then applied directly through SetZoom, so the zoomer and
            // the bound value start the battle equal.
            ZoomVal = 0.3f;
            PlatformDependent.GetPlanetZoomer().SetZoom(ZoomVal, true);
        }

        /// <summary>
        /// Looks up the town halls in the player and enemy sectors named by AttackTerrainManager
        /// and subscribes to their HP changes. If either sector is missing, neither side is
        /// subscribed; a sector whose building is not a town hall leaves that side null.
        /// OnBattleEnded removes the subscriptions, so a second call before then would attach the
        /// handlers twice.
        /// </summary>
        public void ConnectTH()
        {
            if (Profiles.CurrentPlanet.GetSector(AttackTerrainManager.playerIndex) == null || Profiles.CurrentPlanet.GetSector(AttackTerrainManager.enemyIndex) == null)
            {
                return;
            }
            playerTH = Profiles.CurrentPlanet.GetSector(AttackTerrainManager.playerIndex).GetBuilding() as ITownHallBuilding;
            enemyTH = Profiles.CurrentPlanet.GetSector(AttackTerrainManager.enemyIndex).GetBuilding() as ITownHallBuilding;
            if (playerTH != null)
            {
                playerTH.OnChangeHP += ChangePlayerHP;
            }
            if (enemyTH != null)
            {
                enemyTH.OnChangeHP += ChangeEnemyHP;
            }
        }

        /// <summary>
        /// HP changes of the player's town hall feed the enemy's score. With max 2000 and curr 500,
        /// PlayerTHLifePCT is 0.25 and DamagePercentEnemy is (int)(0.75 * 100) = 75. max must be
        /// positive for the float ratio to mean anything, and EnemyStars falls back to 3 if
        /// playerTH has already been cleared.
        /// </summary>
        void ChangePlayerHP(int max, int curr)
        {
            OnPlayerTHDamage.TryCall();
            PlayerHP = curr;
            PlayerTHLifePCT = curr / (float)max;
            EnemyStars = playerTH == null ? 3 : playerTH.CountPVPPoints;
            DamagePercentEnemy = (int)((1 - PlayerTHLifePCT) * 100);
        }

        /// <summary>
        /// Mirror of ChangePlayerHP for the enemy town hall, whose HP drives PlayerStars and
        /// DamagePercentPlayer. For example, curr 1200 of max 1600 gives EnemyTHLifePCT 0.75 and
        /// DamagePercentPlayer 25.
        /// </summary>
        void ChangeEnemyHP(int max, int curr)
        {
            OnEnemyTHDamage.TryCall();
            EnemyHP = curr;
            EnemyTHLifePCT = curr / (float)max;
            PlayerStars = enemyTH == null ? 3 : enemyTH.CountPVPPoints;
            DamagePercentPlayer = (int)((1 - EnemyTHLifePCT) * 100);
        }

        /// <summary>
        /// Runs when the attack manager reports the end of a battle, including when EndBattle
        /// raises that event. It leaves the defence-building menu if it is open, fills the victory
        /// screen, sets the end phase, detaches the town halls and clears the connection's replay
        /// flag.
        /// </summary>
        private void OnBattleEnded()
        {
            if (MainMenuController.Instance.CurrentState == MainMenuState.AttackDefenceBuildings)
            {
                MainMenuController.Instance.Back();
            }
            AttackBattleStats = BattleStats;
            // The victory screen context is built once through the factory and then reused; Init
            // refreshes it with this battle's stats.
            if (VictoryScreen == null)
            {
                VictoryScreen = NDataContextFactory.Build(() => new AttackVictoryScreenContext());
            }
            VictoryScreen.Init(BattleStats);
            
            if (IsPVP)
                AttackPhase = 6;
            else
                AttackPhase = 2;
            
            // Unsubscribing before the references are nulled stops old town halls from updating
            // this screen during the next battle, where ConnectTH attaches new ones.
            if (playerTH != null)
            {
                playerTH.OnChangeHP -= ChangePlayerHP;
            }
            if (enemyTH != null)
            {
                enemyTH.OnChangeHP -= ChangeEnemyHP;
            }
            playerTH = null;
            enemyTH = null;
            mmController.Comix.HideFingerSwipeOne();
            // Reset here, so the next OnBattleBegan decides replay mode from ReplayManager alone
            // unless this flag is set again.
            PvpConnectionController.IsPlayReplay = false;
        }

        /// <summary>
        /// Pulses the countdown label's parent to 1.2 scale over 0.3 s and back to 1, then starts a
        /// TweenTime on the label from the attack countdown. The finish list is cleared before the
        /// shrink step is added, so repeated calls do not pile up callbacks. TweenTime receives the
        /// truncated seconds, 0 and the exact seconds, so 180.7 s gives 180, 0 and 180.7.
        /// </summary>
        void UpdateAttackCountdown()
        {
            var cooldownSec = AttackManager.GetAttackCountdownSec();
            var cooldownAttackGo = mmController.cooldownAttackLbl.gameObject;
            var parent = cooldownAttackGo.transform.parent;
            var ts = TweenScale.Begin(parent.gameObject, 0.3f, new Vector3(1.2f, 1.2f, 1.2f));
            ts.onFinished.Clear();
            ts.onFinished.Add(new EventDelegate(() => TweenScale.Begin(cooldownAttackGo.transform.parent.gameObject, 0.3f, new Vector3(1f, 1f, 1f))));

            TweenTime.Begin(cooldownAttackGo, (int)cooldownSec, 0, cooldownSec, "{0}", null, true);
        }

        /// <summary>
        /// Disables the countdown's TweenTime when a planet is about to load. Both the label and
        /// the component may be absent, and either case is skipped.
        /// </summary>
        void OnBeforePlanetLoaded()
        {
            if (mmController.cooldownAttackLbl != null)
            {
                var tt = mmController.cooldownAttackLbl.GetComponent<TweenTime>();
                if (tt != null)
                {
                    tt.enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds both hands. The attack deck holds the unit and spell cards from the attack
        /// manager, and the defence deck holds cards for the defence buildings on the user's own
        /// profile planet. Both decks are shuffled with a Random seeded from the connection, their
        /// first cards fill the visible slots, and the defence slots are padded with locked
        /// placeholders.
        /// </summary>
        private void InitCards()
        {
            defenceCards.Clear();
            attackCards.Clear();
            // The visible collections are cleared as well, so no card from a previous battle
            // survives into the new hands.
            AvailableCard.Clear();
            AvailableDefence.Clear();
            var units = AttackManager.GetAvailableUnits();
            foreach (var ud in units)
            {
                // A unit card spawns a group: its count is the unit's default group size, and its
                // mana cost is priced for that size.
                var group = ud.DefoltGroupCount;
                var manaCost = ud.GetManaCost(group);
                // CardCount -1 marks a reusable card. UseCard only decrements positive counts, so
                // the copy it requeues keeps -1 and is never dropped. Unit cards are created
                // directly, while the spell cards below go through the factory.
                attackCards.Add(new AttackCardItemContext()
                {
                    SpriteName = ud.Icon + "_normal",
                    Count = group,
                    CardCount = -1,
                    RareCard = ud.RareCard,
                    ManaCost = manaCost,
                    unitData = ud,
                    LevelStr = Localization.Get("LevelLbl", true) + " "+ud.Level,
                    LevelStrColor = BattleCardItemContext.GetLevelStrColor(ud.RareCard),
                    isUnit = true,
                    ParentContext = this,
                    CardColor = Color.white
                });
            }
            foreach (var spell in AttackManager.GetAvailableSpells())
            {
                attackCards.Add(NDataContextFactory.Build(() => new AttackCardItemContext()
                                                                    {
                                                                        SpriteName = spell.Icon,
                                                                        ManaCost = spell.StartManaCost,
                                                                        spellData = spell,
                                                                        RareCard = spell.RareCard,
                                                                        CardCount = -1,
                                                                        Use32Bit = true,
                                                                        LevelStr = Localization.Get("LevelLbl", true) + " "+spell.Level,
                                                                        LevelStrColor = BattleCardItemContext.GetLevelStrColor(spell.RareCard),
                                                                        isSpell = true,
                                                                        ParentContext = this,
                                                                        CardColor = Color.white
                                                                    }));
            }
            // Each DefenseBuilding on the player's own base yields a card for its current weapon
            // type and level.
            var profile = UserProfileManager.GetProfile().Planet;
            var defenseBuildings = profile.GetBuildings<DefenseBuilding>();
            foreach (var building in defenseBuildings)
            {
                var buildingData = building.GetBuildingData<DefenseBuildingData>();
                var weaponId = ((DefenseBuilding)building).GetWeaponId();
                var weaponLvl = UserProfileManager.GetWeaponLevel(weaponId);
                var weaponData = GameDataManager.GetWeapon(weaponId, weaponLvl);
                // The lookup searches attackCards for a card with this weapon type and level. If
                // none matches, a new defence card with CardCount 1 is added; if one matches, that
                // card's count is raised instead.
                var index = attackCards.FindIndex(x => x.weaponData != null && x.weaponData.TypeID == weaponId && x.weaponData.Level == weaponLvl);
                // The card's picture comes from the building that matches this weapon under the
                // user's weapon level map, while buildingData keeps the placed building's own
                // data.
                var buildingData2 = GameDataManager.GetBuildingDataForWeapon(weaponId, UserProfileManager.GetWeaponLevelMap());
                var bgName = weaponData.GetBgSmallIcon(weaponData.Icon);
                if (index == -1)
                {
                    defenceCards.Add(new AttackCardItemContext()
                    {
                        CardCount = 1,
                        buildingData = buildingData,
                        SpriteName = buildingData2.Icon,
                        WeaponSpriteName = weaponData.Icon,
                        WeapoBgSpriteName = bgName,
                        RareCard = weaponData.RareCard,
                        weaponData = weaponData,
                        ManaCost = weaponData.ManaCost,
                        Use32Bit = true,
                        LevelStr = Localization.Get("LevelLbl", true) + " "+weaponData.Level,
                        LevelStrColor = BattleCardItemContext.GetLevelStrColor(weaponData.RareCard),
                        isBuilding = true,
                        ParentContext = this,
                        CardColor = Color.white
                    });
                }
                else
                    attackCards[index].CardCount++;
            }
            

            // Every shuffle draws from this one Random, so the same seed and the same starting
            // lists give the same hands. The defence order also depends on how many attack
            // shuffles ran first.
            var playerRandom = new System.Random(PvpConnectionController.Seed);
            var iCount = 0;
            // Reshuffles until the first CARD_COUNT cards hold exactly two units and one spell,
            // giving up once iCount passes 100 (after 101 shuffles) and keeping the last order.
            // With fewer cards than CARD_COUNT, only the existing ones are counted.
            while (true)
            {
                attackCards = attackCards.OrderBy(x => playerRandom.Next()).ToList();
                var uCount = 0;
                var sCount = 0;
                for (var i = 0; i < (attackCards.Count < CARD_COUNT ? attackCards.Count : CARD_COUNT); i++)
                {
                    if (attackCards[i].isSpell) sCount++;
                    if (attackCards[i].isUnit) uCount++;
                }
                if (uCount == 2 && sCount == 1)
                {
                    break;
                }
                iCount++;
                if (iCount > 100)
                    break;
            }
            iCount = 0;
            // Same bounded reshuffle for the defence deck, counting island and building cards
            // among the first DEF_CARD_COUNT entries; the last order stands if the loop runs out.
            while (true)
            {
                defenceCards = defenceCards.OrderBy(x => playerRandom.Next()).ToList();
                var iCount2 = 0;
                var sCell = 0;
                for (var i = 0; i < (defenceCards.Count < DEF_CARD_COUNT ? defenceCards.Count : DEF_CARD_COUNT); i++)
                {
                    if (defenceCards[i].isIsland) iCount2++;
                    if (defenceCards[i].isBuilding) sCell++;
                }
                if (iCount2 == 1 && sCell == 2)
                {
                    break;
                }
                iCount++;
                if (iCount > 100)
                    break;
            }
            

            // Num records each card's slot index; TryUseDefenceCard and UseDefenceBuilding use it
            // to tell slot 0 from slot 1.
            for (var i = 0; i < (attackCards.Count < CARD_COUNT ? attackCards.Count : CARD_COUNT); i++)
            {
                attackCards[i].Num = i;
                AvailableCard.Add(attackCards[i]);
            }
            for (var i = 0; i < (defenceCards.Count < DEF_CARD_COUNT ? defenceCards.Count : DEF_CARD_COUNT); i++)
            {
                defenceCards[i].Num = i;
                AvailableDefence.Add(defenceCards[i]);
            }
            
            // Pads the hand with locked building placeholders up to DEF_CARD_COUNT. There are then
            // exactly DEF_CARD_COUNT defence slots, so slots 0 and 1, which the lock cooldowns
            // address, exist.
            for (var i2 = AvailableDefence.Count; i2 < DEF_CARD_COUNT; i2++)
            {
                AvailableDefence.Add(new AttackCardItemContext() {IsLock = true, isBuilding = true});
            }
        }

        /// <summary>
        /// Replays a recorded card use by finding the matching visible card and passing it to
        /// UseCard, which spends mana and rotates the slot just as a live play would. Parameters
        /// left at null or -1 are not checked. Units match on type and group size, spells on type,
        /// islands on the first island card, and buildings on unique id, level, weapon type and
        /// weapon level. The checks run in that order and stop at the first match; if no given card
        /// is visible, nothing is used.
        /// </summary>
        public void UseCardFromRecoveryBattle(UnitData uData = null, SpellData sData = null, int count = -1, int islandLvl = -1,
            int buildingId = -1, int buildingLvl = -1, int buildingWeaponId = -1, int buildingWeaponLvl = -1)
        {
            if (uData != null)
            {
                for (var i = 0; i < AvailableCard.Count; i++)
                {
                    var item = AvailableCard.GetItem(i);
                    if (item.isUnit && item.unitData.TypeID == uData.TypeID && item.Count == count)
                    {
                        UseCard(i, false);
                        return;
                    }
                }                
            }
            if (sData != null)
            {
                for (var i = 0; i < AvailableCard.Count; i++)
                {
                    var item = AvailableCard.GetItem(i);
                    if (item.isSpell && item.spellData.TypeID == sData.TypeID)
                    {
                        UseCard(i, false);
                        return;
                    }
                }                
            }
            if (islandLvl != -1)
            {
                for (var i = 0; i < AvailableDefence.Count; i++)
                {
                    var item = AvailableDefence.GetItem(i);
                    if (item.isIsland)
                    {
                        UseCard(i, true);
                        return;
                    }
                }                
            }
            if (buildingId != -1)
            {
                for (var i = 0; i < AvailableDefence.Count; i++)
                {
                    var item = AvailableDefence.GetItem(i);
                    if (item.isBuilding && item.buildingData != null && item.buildingData.GetUniqueId() == buildingId && item.buildingData.Level == buildingLvl
                     && item.weaponData.TypeID == buildingWeaponId && item.weaponData.Level == buildingWeaponLvl)
                    {
                        UseCard(i, true);
                        return;
                    }
                }                
            }
        }

        /// <summary>
        /// Plays the card in a visible slot: it spends the card's mana, lowers a positive CardCount
        /// and refills the slot from the queue. For example, with attack cards [A,B,C,D,E] and
        /// index 1, D moves into slot 1, the list becomes [A,D,C,E], and a copy of B is appended to
        /// give [A,D,C,E,B]. A card whose count drops to 0 is not appended and leaves the deck.
        /// With no queued cards, the slot keeps the same card. The hand's selection is cleared at
        /// the end.
        /// </summary>
        public void UseCard(int index, bool isDefenceDeck)
        {
            // SelectedIndex is -1 when nothing is chosen, so calls made with it do nothing.
            if(index == -1) return;
            var cList = attackCards;
            var eList = AvailableCard;
            var count = CARD_COUNT;
            if (isDefenceDeck)
            {
                cList = defenceCards;
                eList = AvailableDefence;
                count = DEF_CARD_COUNT;
            }
            // Mana is spent first, using the slot's visible item rather than the list entry.
            ManaGeneratorManager.UseMana(eList.GetItem(index).ManaCost);
            if (cList[index].CardCount > 0)
                cList[index].CardCount--;

            // The copy is taken after the decrement, so it carries the remaining count that
            // decides whether it is requeued.
            var card2 = new AttackCardItemContext();
            card2.Init(cList[index]);
            // True only when the list is longer than count, that is, when queued cards exist;
            // itemFromAll2 is then count, the first queued position.
            if (cList.Count > (cList.Count < count ? cList.Count : count))
            {
                var itemFromAll2 = cList.Count < count ? cList.Count : count;
                var findExistCard = false;
                findExistCard = true;

                // Because the flag is set to true just above, the swap runs whenever queued cards
                // exist, whatever count the played card has left.
                if (findExistCard || card2.CardCount == 0)
                {
                    var card =
                        cList[itemFromAll2];
                    cList[index] = card;
                    cList.RemoveAt(itemFromAll2);
                    if (card2.CardCount != 0)
                        cList.Add(card2);
                }
            }

            cList[index].Num = index;
            // The new card's Num is set to the slot index before SwapCard is called on the slot's
            // existing item.
            eList.GetItem(index).SwapCard(cList[index]);
            eList.SelectItem(-1);
        }

        /// <summary>
        /// Compares a cost with ManaCount: a cost of 4 with 3 mana fails and raises
        /// OnNotManaEnough, while equal values pass.
        /// </summary>
        private bool CheckMana(int requireManaCount)
        {
            if (requireManaCount <= ManaCount)
                return true;
            OnNotManaEnough.TryCall();
            return false;
        }

        private float GetLockCreateBuildingTime()
        {
            return GameDataManager.GetAttackData("LockCreateBuildingTime");
        }

        /// <summary>
        /// Locks defence slot 0 for the attack-data lock time after a building is placed from it.
        /// LockTime starts at 1 and the tick drives it down. On completion the slot unlocks,
        /// ProgressLockBuilding returns to 0 so TryUseDefenceCard accepts the slot again, and the
        /// cooldown is removed.
        /// </summary>
        private void StartLockCooldownOpenDefenceBuilding()
        {
            AvailableDefence.GetItem(0).LockTime = 1f;
            cooldownLockBtn = FreeCooldownManager.AddCooldown(GetLockCreateBuildingTime(), TickProgressLockBuilding, () =>
            {
                AvailableDefence.GetItem(0).LockTime = 0f;
                ProgressLockBuilding = 0f;
                FreeCooldownManager.RemoveCooldown(cooldownLockBtn);
                AvailableDefence.GetItem(0).IsLock = false;
            }, 0f, Time.fixedDeltaTime);
        }

        /// <summary>
        /// Turns the cooldown's fraction into remaining progress, so a GetPCT of 0.25 gives 0.75.
        /// IsLock is also set to true on every tick.
        /// </summary>
        private void TickProgressLockBuilding()
        {
            ProgressLockBuilding = 1 - cooldownLockBtn.GetPCT();
            AvailableDefence.GetItem(0).LockTime = ProgressLockBuilding;
            AvailableDefence.GetItem(0).IsLock = true;
        }

        /// <summary>
        /// Same lock for slot 1, with its own cooldown handle and ProgressLockBuildingSecont, so
        /// both slots can be locked at once.
        /// </summary>
        private void StartLockCooldownOpenDefenceBuildingSecond()
        {
            AvailableDefence.GetItem(1).LockTime = 1f;
            cooldownLockBtn2 = FreeCooldownManager.AddCooldown(GetLockCreateBuildingTime(), TickProgressLockBuilding2, () =>
            {
                ProgressLockBuildingSecont = 0f;
                AvailableDefence.GetItem(1).LockTime = 0f;
                FreeCooldownManager.RemoveCooldown(cooldownLockBtn2);
                AvailableDefence.GetItem(1).IsLock = false;
            }, 0f, Time.fixedDeltaTime);
        }

        /// <summary>
        /// Tick for slot 1, with the same arithmetic as TickProgressLockBuilding.
        /// </summary>
        private void TickProgressLockBuilding2()
        {
            ProgressLockBuildingSecont = 1 - cooldownLockBtn2.GetPCT();
            AvailableDefence.GetItem(1).LockTime = ProgressLockBuildingSecont;
            AvailableDefence.GetItem(1).IsLock = true;
        }

        /// <summary>
        /// Handles of the running lock cooldowns. TryUseDefenceCard reads their remaining time for
        /// the lock message, and the first one is removed when a battle begins.
        /// </summary>
        ICooldownItem cooldownLockBtn;
        ICooldownItem cooldownLockBtn2;

        /// <summary>
        /// Plays a selected unit or spell card at a world position; it returns at once while
        /// ShowSwapCardAnim is set. The card is copied first because UseCard calls SwapCard on the
        /// same slot item, so the spawn uses the played card's data rather than the incoming
        /// card's.
        /// </summary>
        void TryUseAttackCard(AttackCardItemContext item, Vector3 gamePos)
        {
            if (item.ShowSwapCardAnim) return;
            if(TutorialController.IsActive) TutorialController.OnTryUseCard();
            var card2 = new AttackCardItemContext();
            card2.Init(item);
            item = card2;
            // The spawn is stamped with a fixed-update count 100 steps ahead of the current one,
            // so 2500 becomes 2600. The same value goes to the local spawn and to the PVP message.
            var fixedCount = SpawnUnitManager.FixedUpdateCount + 100;
            if (item.isUnit)
            {
                UseCard(AvailableCard.SelectedIndex, false);
                // Outside PVP the unit is spawned at once; in PVP only a request is sent and a
                // waiting effect is shown.
                if (!AttackManager.IsPVP)
                {
                    SpawnUnitManager.UseUnit(item.unitData, gamePos,
                        false, false, fixedCount, item.Count);
                }
                else
                {
                    PvpStreamManager.SendSpawnUnit(gamePos, item.unitData.TypeID, item.unitData.Level, fixedCount, item.Count, false);
                    SpawnUnitManager.ShowWaitingServerEffect(gamePos);
                }
            }
            // Cards built by InitCards set only one of isUnit and isSpell, so only one of the two
            // branches plays a card.
            if (item.isSpell)
            {
                UseCard(AvailableCard.SelectedIndex, false);
                if (!AttackManager.IsPVP)
                {
                    SpawnUnitManager.UseSpell(item.spellData, gamePos, false, fixedCount);
                }
                else
                {
                    PvpStreamManager.SendUseSpell(gamePos, item.spellData.TypeID, item.spellData.Level, fixedCount,
                        false);
                    SpawnUnitManager.ShowWaitingServerEffect(gamePos);
                }
            }
        }

        /// <summary>
        /// Starts placing a defence card. Building cards are refused while their slot is locked;
        /// otherwise they are aimed at the sector or island nearest the click and handed to
        /// TryBuildBuilding, which begins placement. Island cards start island placement. The
        /// card's pos and layer are stored on the selected card itself, where UseIsland and
        /// UseDefenceBuilding read them back.
        /// </summary>
        void TryUseDefenceCard(AttackCardItemContext item, Vector3 gamePos)
        {
            if (item.CardCount == 0) return;
            if(TutorialController.IsActive) TutorialController.OnTryUseCard();
            if (item.isBuilding)
            {
                if (item.Num == 0 && ProgressLockBuilding != 0)
                {
                    // The cast truncates, so 4.8 s left is shown as 4.
                    var timeSec = (int) cooldownLockBtn.GetTimeLeft();

                    var msg = string.Format(Localization.Get("LockBuildInAttackMsg", true), timeSec);
                    MainMenuController.Instance.ShowMessageRed(msg);
                    return;
                }
                if (item.Num != 0 && ProgressLockBuildingSecont != 0)
                {
                    var timeSec = (int)cooldownLockBtn2.GetTimeLeft();
                    var msg = string.Format(Localization.Get("LockBuildInAttackMsg", true), timeSec);
                    MainMenuController.Instance.ShowMessageRed(msg);
                    return;
                }
                var buildingData = item.buildingData;
                var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(gamePos);
                var island = Profiles.CurrentPlanet.GetIslandByWorldPosition(gamePos);
                // Layer 0 targets a planet sector; it becomes 1 when an island's centre is closer
                // to the click than the sector's centre.
                item.layer = 0;
                if (island != null &&
                    Vector2.Distance(sector.transform.position, gamePos) >
                    Vector2.Distance(island.transform.position, gamePos))
                {
                    sector = (ru.albevex.orbix.world.model.sectors.PlanetSector)island;
                    item.layer = 1;
                }
                // A building prototype already being placed is cancelled first, so only one
                // placement is in progress at a time.
                if (Profiles.CurrentPlanet.IsInPrototype())
                {
                    SectorUIManager.CancelNewBuilding();
                    Profiles.CurrentPlanet.SetSelectedSector(null);
                }
                // Placement needs a card with copies left and an available sector that is not a
                // construction yard and has no building or obstacle. Otherwise the deck stays
                // visible, and an unavailable sector shows its lock icon.
                if (item.CardCount > 0 && !sector.IsConstructionYard && sector.GetBuilding() == null &&
                    sector.GetObstacle() == null && sector.GetAvailability())
                {
                    ShowDeck = false;
                    item.pos = gamePos;
                    SectorUIManager.TryBuildBuilding(buildingData, sector, item.weaponData.TypeID, item.weaponData.Level);
                }
                else
                {
                    ShowDeck = true;
                    if (!sector.GetAvailability())
                    {
                        sector.ShowLockIcon();
                    }
                }
            }
            if (item.isIsland)
            {
                // An island card clicked on an existing island does nothing.
                if (Profiles.CurrentPlanet.GetIslandByWorldPosition(gamePos) != null)
                {
                    return;
                }
                if (Profiles.CurrentPlanet.IsIslandPrototype)
                    SectorUIManager.CancelBuildIsland();
                ShowDeck = false;
                item.pos = gamePos;
                var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(gamePos);
                SectorUIManager.TryBuildIsland(sector.Index);
            }
        }

        /// <summary>
        /// Confirms an island placement started by TryUseDefenceCard, using the pos and islandsType
        /// stored on the selected defence card. The island is spawned locally or sent to the PVP
        /// stream, and only then is the card played, since UseCard replaces the slot's card.
        /// </summary>
        public void UseIsland()
        {
            ShowDeck = true;
            
            var item = AvailableDefence.SelectedItem;
            var islandType = item.islandsType;
            // Same 100-step lead as the attack cards.
            var fixedCount = SpawnUnitManager.FixedUpdateCount + 100;

            SectorUiManager.CancelBuildIsland();
            Profiles.CurrentPlanet.SetSelectedSector(null);
            if (!AttackManager.IsPVP)
            {
                SpawnUnitManager.UseIsland(item.pos, islandType, 
                    false, fixedCount);
            }
            else
            {
                PvpStreamManager.SendSpawnIsland(item.pos, islandType, fixedCount);
                SpawnUnitManager.ShowWaitingServerEffect(item.pos);
            }
            UseCard(AvailableDefence.SelectedIndex, true);
        }

        /// <summary>
        /// Confirms a building placement on the currently selected sector, reading its position and
        /// index before the selection is cleared. If the terrain manager rejects the index, it
        /// returns with no mana spent and the card still selected. Otherwise the card is copied
        /// before UseCard swaps the slot, the building is spawned or sent, and the slot it came
        /// from starts its lock cooldown.
        /// </summary>
        public void UseDefenceBuilding()
        {
            ShowDeck = true;
            SectorUIManager.CancelNewBuilding();
            var pos = Profiles.CurrentPlanet.SelectedSector.transform.position;
            var index = Profiles.CurrentPlanet.SelectedSector.GetPlanetSector().Index;
            Profiles.CurrentPlanet.SetSelectedSector(null);
            if (!AttackTerrainManager.CanBuild(index, false))
            {
                return;
            }

            var card = new AttackCardItemContext();
            card.Init(AvailableDefence.SelectedItem);
            var item = card;
            int buildindId = item.buildingData.GetUniqueId();
            int buildingLvl = item.buildingData.Level;
            int weaponId = item.weaponData.TypeID;
            var weaponLvl = item.weaponData.Level;
            var layer = item.layer;
            var fixedCount = SpawnUnitManager.FixedUpdateCount + 100;

            UseCard(AvailableDefence.SelectedIndex, true);
            if (!AttackManager.IsPVP)
            {
                SpawnUnitManager.UseDefenceBuilding(pos, layer, buildindId, buildingLvl, weaponId, weaponLvl, false, fixedCount);
            }
            else
            {
                PvpStreamManager.SendCreateBuilding(pos, layer, buildindId, buildingLvl, weaponId, weaponLvl, fixedCount, false);
                SpawnUnitManager.ShowWaitingServerEffect(pos);
            }
            // Num 0 locks the first slot; any other value locks the second.
            if (item.Num == 0)                
                StartLockCooldownOpenDefenceBuilding();
            else
                StartLockCooldownOpenDefenceBuildingSecond();
        }
        
        /// <summary>
        /// Pushes a new ZoomVal to the zoomer as a difference, so ZoomVal 0.5 with a current zoom
        /// of 0.35 adds 0.15. Nothing is pushed while a gesture holds lockZoomCheck or while the
        /// value lies outside 0.2 to 0.8.
        /// </summary>
        private void OnChangeZoomValProperty()
        {
            if (lockZoomCheck) return;
            if (ZoomVal > 0.8f || ZoomVal < 0.2f) return;
            var ddZoom = ZoomVal - PlatformDependent.GetPlanetZoomer().GetCurrentZoom();
            PlatformDependent.GetPlanetZoomer().AddZoom(ddZoom);
        }

        /// <summary>
        /// Copies the zoomer's current zoom into ZoomVal. It returns while lockZoomCheck is set or
        /// when the stored value is already outside 0.2 to 0.8. If the change handler runs for this
        /// write, the difference it computes is zero.
        /// </summary>
        public void AdapterZoom(Vector2 vector2)
        {
            if(lockZoomCheck)return;
            if(ZoomVal > 0.8f || ZoomVal < 0.2f) return;
            ZoomVal = PlatformDependent.GetPlanetZoomer().GetCurrentZoom();
        }

        /// <summary>
        /// Set between gesture begin and end, so both zoom handlers above skip during that time.
        /// </summary>
        public void AdapterZoomBegin(Vector2 vector2)
        {
            lockZoomCheck = true;
        }

        public void AdapterZoomEnded(Vector2 vector2)
        {
            lockZoomCheck = false;
        }
        bool lockZoomCheck;

        /// <summary>
        /// Handles a map click during an attack. It ignores clicks after the battle ends or outside
        /// the Attack state, asks for a card when none is selected, and drops clicks while the PVP
        /// connection is down. The screen point becomes a world point through the main camera.
        /// OnInject keeps the two selections exclusive, so at most one of the two branches finds a
        /// card.
        /// </summary>
        public void AdapterOnOnClick(Vector2 vector2)
        {
            if (AttackManager.IsBattleEnd) return;
            if (GameManager.GetCurrentState() != GameState.Attack) return;
            if (AvailableCard.SelectedIndex == -1 && AvailableDefence.SelectedIndex == -1)
            {
                var msg = Localization.Get("SelectCardInAttackMsg", true);
                MainMenuController.Instance.ShowMessageRed(msg);
                return;
            }
            if (!PvpConnection.IsConnected())
            {
                return;
            }
            var card = AvailableCard.SelectedItem;
            Vector2 phPos = Camera.main.ScreenToWorldPoint(vector2);
            if (card != null)
            {
                // CheckMana raises OnNotManaEnough as well as the red message shown here.
                if (!CheckMana(card.ManaCost))
                {
                    MainMenuController.Instance.ShowMessageRed(Localization.Get("NotEnoughEnergy", true));
                    return;
                }
                // Units must be placed on the player's terrain, while spells may target any point.
                if (!card.isSpell && !AttackTerrainManager.IsPlayerTerrain(phPos, true))
                {
                    return;
                }
                TryUseAttackCard(card, phPos);
            }
            card = AvailableDefence.SelectedItem;
            if (card != null)
            {
                if (!CheckMana(card.ManaCost))
                {
                    MainMenuController.Instance.ShowMessageRed(Localization.Get("NotEnoughEnergy", true));
                    return;
                }
                // Defence cards always need the player's terrain.
                if (!AttackTerrainManager.IsPlayerTerrain(phPos, true))
                {
                    return;
                }
                TryUseDefenceCard(card, phPos);
            }
        }

        /// <summary>
        /// Passes the chosen replay speed to the replay manager, as the two methods below do.
        /// </summary>
        public void SetSpeed1()
        {
            ReplayManager.SetSpeed1();
        }

        public void SetSpeed2()
        {
            ReplayManager.SetSpeed2();
        }

        public void SetSpeed4()
        {
            ReplayManager.SetSpeed4();
        }

        /// <summary>
        /// After confirmation, the replay is stopped, the game reconnects and the menu returns to
        /// its root.
        /// </summary>
        public void EndReplay()
        {
            mmController.ShowEndReplayDialog(() =>
            { 
                ReplayManager.StopReplay();
                GameManager.Reconnect();
                mmController.BackToRoot();
            });
        }

        /// <summary>
        /// Acts only in phase 1, a live battle. Confirming raises the attack manager's
        /// OnBattleEnded, which also runs this class's OnBattleEnded through the OnInject
        /// subscription, and then returns to the menu root.
        /// </summary>
        public void EndBattle()
        {
            if(AttackPhase == 1)
                mmController.ShowEndReplayDialog(() =>
                                                 {
                                                    AttackManager.OnBattleEnded.TryCall();
                                                    mmController.BackToRoot();
                                                 });
        }

        /// <summary>
        /// Returns true as soon as any visible card in either hand costs no more than ManaCount;
        /// with 3 mana and costs 5, 4 and 3, the third card returns true. Locked placeholders are
        /// included.
        /// </summary>
        public bool IsAvailableCardForMana()
        {
            for (int i = 0; i < AvailableCard.Count; i++)
            {
                var card = AvailableCard.GetItem(i);
                if (ManaCount >= card.ManaCost)
                    return true;
            }
            for (int i = 0; i < AvailableDefence.Count; i++)
            {
                var card = AvailableDefence.GetItem(i);
                if (ManaCount >= card.ManaCost)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Toggles the smile panel, with the deck shown exactly when smiles are hidden. Both
        /// selections are cleared, and a pending building placement is cancelled if a defence card
        /// was selected, so a map click while the panel is open gets the select-a-card message.
        /// </summary>
        public void OnClicShowSmiles()
        {
            if (AvailableDefence.SelectedIndex != -1)
            {
                SectorUiManager.CancelNewBuilding();
                Profiles.CurrentPlanet.SetSelectedSector(null);
            }
            AvailableCard.SelectItem(-1);
            AvailableDefence.SelectItem(-1);
            ShowSmiles = !ShowSmiles;
            ShowDeck = !ShowSmiles;
        }

        /// <summary>
        /// Restores the default of smiles hidden and deck shown; Init calls it at the start of each
        /// battle.
        /// </summary>
        public void HideSmiles()
        {
            ShowSmiles = false;
            ShowDeck = true;
        }
    }
}

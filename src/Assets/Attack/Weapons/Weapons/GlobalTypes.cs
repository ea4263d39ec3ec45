/*
 * Gathers the enums, delegates and small interfaces that much of the game shares: menu states,
 * sound triggers, resource, target, terrain and bullet kinds, plus contracts for commands,
 * loaders, bullets, bindings and a Google Play Games client. No type here holds state or logic.
 * They are keys that other code switches on or stores, and contracts that it implements. Where
 * members carry explicit numbers, the gaps and duplicates matter. An implicit member takes the
 * previous value plus one, so reordering or inserting members shifts the values of those after
 * them.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

/// <summary>
/// Values run from Start = 0 to WindowPvpBet = 55 with no gaps. A new entry appended after
/// WindowPvpBet without a number would get 56, but one appended after None would get 1 and collide
/// with Shop.
/// </summary>
public enum MainMenuState
{
    Start = 0,
    Shop = 1,
    WindowInfoBuilding = 2,
    WindowUpgradeBuilding = 3,
    Treasures = 4,
    WindowShopUnits = 5,
    TreasuresFromRoot = 6,
    WindowUnsufficientBuilder = 7,
    WindowBuyBuilder = 8,
    Attack = 9,
    DialogWindow = 10,
    CancelWindow = 11,
    WindowInfoCore = 12,
    CoreActivation = 13,
    LogAndInbox = 14,
    Clan = 15,
    NameInputBox = 16,
    Friends = 17,
    GalaxyMap = 18,
    ShopAlchemist = 19,
    SettingsWindow = 20,
    AttackNotification = 21,
    InputBox = 22,
    ViewOtherClan = 23,
    Visit = 24,
    TopsWindow = 25,
    DebugWindow = 26,
    EditModeShop = 27,
    EditModeWindowInfo = 28,
    EditModeConsole = 29,
    MissionsWin = 30,
    ClanAwardNotificationWindow = 31,
    ClanWarsMap = 32,
    EditModeUnits = 33,
    EditModeReplay = 34,
    EditModeCards = 35,
    BuyResourceWindow = 36,
    ShieldDialog = 37,
    AttackDialog = 38,
    EditModHub = 39,
    WindowBattleDeck = 40,
    WindowBattleCards = 41,
    WindowInfoCard = 42,
    AlchemistWindow = 43,
    WindowSpaceshipInfo = 44,
    AttackMenu = 45,
    OpenShep = 46,
    ArmoryWindow = 47,
    ChangeWeapon = 48,
    AttackDefenceBuildings = 49,
    ReloginWindow = 50,
    WindowChestShop = 51,
    SearchOpponent = 52,
    WindowTutorial = 53,
    DiaologGoogleConnect = 54,
    WindowPvpBet = 55,
    // The main menu with no window open: the same state as Start (Back stops there).
    Root = Start,
    /// <summary>
    /// None also equals 0, so Start, Root and None compare equal, and one switch may carry only one
    /// of them as a case label.
    /// </summary>
    None = Start,
}

/// <summary>
/// Sets which way a binding copies values between model and view. TwoWay is 0, so it is what an
/// unset field holds.
/// </summary>
public enum NguiBindingDirection
{
    TwoWay,
    ModelToViewOnly,
    ViewToModelOnly
}

/// <summary>
/// Chooses which side supplies the value when a binding starts. TakeFromModel is the zero default.
/// </summary>
public enum NguiBindingInitialValue
{
    TakeFromModel,
    TakeFromView
}

/// <summary>
/// Numbered Error = 0 to Connect = 5. The enum has no Flags attribute, so All is just the value 1
/// and not a union of the others.
/// </summary>
public enum OrbixLogType
{
    Error,
    All,
    Warning,
    Log,
    Exception,
    Connect
}

/// <summary>
/// Emote kinds numbered Angry = 0 to Thanks = 6. ISpawnUnitManager.UseSmile takes one of these
/// along with the side and the frame.
/// </summary>
public enum SmileType
{
    Angry,
    Cool,
    Cry,
    Happy,
    Opa,
    Hi,
    Thanks
}

/// <summary>
/// Gold is 2 here but 0 in ResourceTypeEnum, so casting a value between the two enums changes its
/// meaning.
/// </summary>
public enum ResourceCategory
{
    Food,
    ConstructionMaterial,
    Gold,
    Premium
}

/// <summary>
/// Mode that IShopManager reports through OnStateChanged. Normal is 0 and is the default.
/// </summary>
public enum ShopState
{
    Normal, 
    PurchasingBuilding,
    PurchasingIsland
}

/// <summary>
/// Keys handed to ISoundManager.Play, PlayOnce and Stop. The first run is numbered implicitly from
/// None = 0. After it, members sit in blocks that each set their own start, such as 100, 200, 400,
/// 700, 1000, 2000 and 3001.
/// </summary>
public enum SoundTrigger
{
    None,
    Loading_Screen,
    Button_Tap_1,
    Button_Direct,
    Icon_Punch,
    Denial,
    Planet_Galaxy_Transition,
    Galaxy_Planet_Transition,
    Galaxy_Universe_Transition,
    Universe_Galaxy_Transition,
    Gem_Collect,
    Unit_Boat_select,
    Builders_Sound,
    Tap_Gold,
    Tap_Wood,
    Tap_Stone,
    Tap_Iron,
    Tap_Fish,
    Tap_Bread,
    Tap_Meat,
    Gold_Collect,
    Wood_Collect,
    Stone_Collect,
    Iron_Collect,
    Unit_Ready,
    Gem_Used,
    Planetary_Shield_Activated,
    Underground_Source_Gold,
    Underground_Source_Water,
    Mana_refill,
    Shaman_Appears,
    Evil_Guy_Appears,                         
    Builder_Hammer,                        
    Core_Activation_Finish,        
    Core_Activation_Start,     
    Tooltip_Appear,         
    /// <summary>
    /// Region_Explored is pinned to 38, so 36 and 37 are unused. The members after it count on from
    /// there, Level_Up = 39 through Material_Info_Open = 46.
    /// </summary>
    Region_Explored = 38,
    Level_Up,
    Production_Boost_Gold,
    Production_Boost_Food,
    Production_Boost_Material,
    Window_Close,
    Window_Open,
    Shop_Open,
    Material_Info_Open,
    /// <summary>
    /// Pinned to 51, which skips 47 to 50, so Chat_Open ends the implicit run at 54. The explicit
    /// blocks that follow may appear in any order because each sets its own value.
    /// </summary>
    Screen_Transition_Begin = 51,
    Screen_Transition_End,
    Chat_Close,
    Chat_Open,   


    Sector_Select = 1200,
    Sector_Pull = 1201,
    /// <summary>
    /// 1202 is skipped between Sector_Pull and Sector_Stand. This block is written before the 1100
    /// block, which is allowed because every value here is explicit.
    /// </summary>
    Sector_Stand = 1203,
    Sector_Locked = 1204,
    Island_Select = 1215,
    Island_Stand = 1217,
    Sectors_Unlocked = 1220,


    Stone_Select = 1101,
    Plant_Select = 1102,
    Skeleton_Select = 1103,


    Battle_Start = 100,
    Defense_Start = 101,
    Victory_Tune = 102,
    Defeat_Tune = 103,
    Open_Wormhole = 104,
    Star_Get = 105,
    Start_Battle = 106,



    /// <summary>
    /// Drop, attack and death cues fill 200 to 235 in three runs of twelve. The cue for unit n in a
    /// run is the run's base plus n minus 1; for example, Attack_Unit_5 = 212 + 4 = 216.
    /// </summary>
    Drop_Unit_1 = 200,
    Drop_Unit_2 = 201,    
    Drop_Unit_3 = 202,    
    Drop_Unit_4 = 203,    
    Drop_Unit_5 = 204,
    Drop_Unit_6 = 205,
    Drop_Unit_7 = 206,
    Drop_Unit_8 = 207,
    Drop_Unit_9 = 208,
    Drop_Unit_10 = 209,
    Drop_Unit_11 = 210,
    Drop_Unit_12 = 211,
	Attack_Unit_1 = 212,
	Attack_Unit_2 = 213,    
	Attack_Unit_3 = 214,    
	Attack_Unit_4 = 215,    
	Attack_Unit_5 = 216,
	Attack_Unit_6 = 217,
	Attack_Unit_7 = 218,
	Attack_Unit_8 = 219,
	Attack_Unit_9 = 220,
	Attack_Unit_10 = 221,
	Attack_Unit_11 = 222,
	Attack_Unit_12 = 223,
    Death_Unit_1 = 224,
    Death_Unit_2 = 225,    
    Death_Unit_3 = 226,    
    Death_Unit_4 = 227,    
    Death_Unit_5 = 228,
    Death_Unit_6 = 229,
    Death_Unit_7 = 230,
    Death_Unit_8 = 231,
    Death_Unit_9 = 232,
    Death_Unit_10 = 233,
    Death_Unit_11 = 234,
    Death_Unit_12 = 235,
    Unit_Landed = 236,
    Unit_Landed_Heavy = 237,
    Drop_Unit_Parachute = 238,
	/// <summary>
	/// Attack_Unit_Whip stands alone at 248, leaving 239 to 247 unused.
	/// </summary>
	Attack_Unit_Whip = 248,


    /// <summary>
    /// Each spell has a start, a loop and an end cue: Spell_n = 399 + n, its loop is 402 + n and
    /// its end is 405 + n, so Spell_2_Loop is 404.
    /// </summary>
    Spell_1 = 400,
    Spell_2 = 401,
    Spell_3 = 402,
    Spell_1_Loop = 403,
    Spell_2_Loop = 404,
    Spell_3_Loop = 405,
    Spell_1_End = 406,
    Spell_2_End = 407,
    Spell_3_End = 408,


    Mortar_Explosion = 500,
    Archer_Success = 501,
    Fireball_Hit = 502,


    Mortar_Shot = 600,
    AirDefense_Shot = 601,
    Gatling_Shot = 602,
    Tesla_Shot = 603,


    Army_Camp_Select = 700,
    TownHall_Select = 701,
    FishFarm_Select = 702,
    BreadFarm_Select = 703,
    MeatFarm_Select = 704,
    WoodFarm_Select = 705,
    StoneFarm_Select = 706,
    IronFarm_Select = 707,
    GoldFarm_Select = 708,
    MaterialStorage_Select = 709,
    GoldStorage_Select = 710, 
    FoodStorage_Select = 711,
    ClanCastle_Select = 712,
    IronStorage_Select = 713,
    StoneStorage_Select = 714,
    WoodStorage_Select = 715,
    FishStorage_Select = 716,
    BreadStorage_Select = 717,
    MeatStorage_Select = 718,
    Alchemist_Select = 719,
    AirDefense_Select = 720,
    MageTower_Select = 721,
    Gatling_Select = 722,
    ArcherTower_Select = 723,
    Mortar_Select = 724,
    Tesla_Select = 725,


    Building_Destroy = 750,
    Build_Finished = 751,


    Battle_Music = 1000,
    Planet_Background = 1001,
    Planet_Music_1 = 1002,
    Galaxy_Background = 1003,
    Galaxy_Music = 1004,
    Universe_Background = 1005,
    Universe_Music = 1006,


    OldMan_Appear = 2000,    
    OldMan_Defeat = 2001,
    OldMan_Disappear = 2002,    
    OldMan_Idle = 2003,    
    OldMan_IdleFear = 2004,   
    OldMan_IdleHappy = 2005,    
    OldMan_IdleWar = 2006,    
    OldMan_Speak = 2007,    
    OldMan_SpeakFear = 2008,    
    OldMan_SpeakHappy = 2009,    
    OldMan_SpeakWar = 2010,    
    OldMan_Victory = 2011,


    EvilMan_Appear = 2100,    
    EvilMan_Defeat = 2101,    
    EvilMan_Idle = 2102,    
    EvilMan_IdleWar = 2103,    
    EvilMan_Speak = 2104,    
    EvilMan_SpeakWar = 2105,    
    EvilMan_Victory = 2106,

    /// <summary>
    /// The 3000 block starts at 3001. The entries from summary_victory on carry no number, so they
    /// follow troll_death = 3040 as 3041 to 3045, and inserting a member above them would renumber
    /// them.
    /// </summary>
    bait_activation = 3001,
    bats_death = 3002,
    bats_idle = 3003,
    bats_idle2 = 3004,
    berserk_attack = 3005,
    berserk_attack2 = 3006,
    berserk_death = 3007,
    centurion_attack = 3008,
    centurion_attack2 = 3009,
    chage_card = 3010,
    circularsaw_attack = 3011,
    discharge_activation = 3012,
    dragon_fire_burning = 3013,
    explode_sheep_death = 3014,
    goal_indication = 3015,
    mechanic_attack = 3016,
    mechanic_attack2 = 3017,
    mechanic_attack3 = 3018,
    mechanic_repair = 3019,
    mechanic_repair2 = 3020,
    open_chest_window = 3021,
    open_ship = 3022,
    portal = 3023,
    shaman_attack = 3024,
    shaman_attack2 = 3025,
    shaman_death = 3026,
    shaman_territory = 3027,
    ship_card_open = 3028,
    smile_angry = 3029,
    smile_cry = 3030,
    smile_laugh = 3031,
    smile_thumbs_up = 3032,
    smoke_screen = 3033,
    speed_up = 3034,
    tap_circularsaw = 3035,
    thunder_cloud = 3036,
    toxic_cloud = 3037,
    troll_attack = 3038,
    troll_attack2 = 3039,
    troll_death = 3040,
    summary_victory,
    summary_defeat,
    Gui_Random_Click_Nice_Sound,
    GEMS_OUT,
    GEMS_IN,

}

/// <summary>
/// ISoundManager.SetState takes one of these with a bool, so on/off state is kept per channel
/// rather than per trigger.
/// </summary>
public enum SoundType
{
    UI,
    Ambient,
    Music
}

/// <summary>
/// Numbered by hand. rename and gem_1200 both equal 2, so they compare equal, Enum.ToString on 2
/// may return either name, and one switch cannot carry both as case labels.
/// </summary>
public enum ProductOrderType
{
	rename = 2,
	gems = 0,
	gem_500=1,
	gem_1200 = 2,
	gem_2500 = 3,
	gem_6500 = 4,
	gem_14000 = 5,
}

/// <summary>
/// OneShot is 0, so an uninitialised PlayFunction field means OneShot.
/// </summary>
public enum PlayFunction
{
    OneShot,
    Normal
}

public enum PlayType
{
    Normal,
    Random,
    RandomWithoutReplays
}

/// <summary>
/// Gold = 0 through Iron = 6, in a different order from the Tap_ sound triggers. For example,
/// Tap_Wood is 14 while Wood is 4 here, so the two enums cannot be cast into each other.
/// </summary>
public enum ResourceTypeEnum
{
	Gold,
	Fish,
	Bread,
	Meat,
    Wood,
	Stone,
	Iron,
}

/// <summary>
/// Numbered implicitly from Other = 0 to none = 34, in the blocks shown. The zero default is Other,
/// not none, so an unset value reads as Other.
/// </summary>
public enum TargetTypeEnum
{
    Other,
    ResourceBuilding,
    Island,
    Tank,
    Dragon,
    Copter,
    DefenseBuilding,

    Pikeman,
    Archer,
    NinjaThief,
    BigBoss,
    Driller,
    Catapult,
    Medic,
    Mage,
    BigBro,

    ArcherTower,
    Mortar,
    AirTower,
    TeslaTower,
    GatlingTower,
    MageTower,
    SawTower,
    Boss,

    Repairer,
    Bait,
    Sheep,
    Thrower,
    Bat,

    Troll,
    Berserker,
    Centurion,
    Shaman,
    Mechanic,

    none
}

namespace Assets.Attack.Weapons.Weapons
{
	/// <summary>
	/// Bit flags: Unit = 1 and Building = 2 combine to 3, meaning both, and are tested with &amp;
	/// or HasFlag. No member has the value 0, so an empty mask has no name.
	/// </summary>
	[System.Flags]
	public enum TargetTypes
	{
		Unit = 0x01,
		Building = 0x02
	}
}

#region Assets.Attack.Weapons.Bullets.Base
namespace Assets.Attack.Weapons.Bullets.Base
{
    /// <summary>
    /// Flight models numbered Instant = 0 to OrbicThrow = 7. Instant is what an unset field holds.
    /// </summary>
    public enum BulletType
    {
        Instant,
        NonTargetDirect,
        NonTargetParabolic,
        TargetParabolic,
        TargetDirect,
        TargetDirectArea,
        CatapultParabolic,
        OrbicThrow
    }
}
#endregion


public enum UndergroundSourceType
{ 
    /// <summary>
    /// NONE is 255, outside the run from 0 to 3, so default(UndergroundSourceType) is WATER and an
    /// unset field does not read as NONE.
    /// </summary>
    NONE = 255,
    WATER = 0,      
    GOLD = 1,
    MATERIAL   = 2,
    UNKNOWN = 3
}


#region Command
namespace Command
{
	/// <summary>
	/// Execute takes no arguments and returns nothing, so every input must reach the command before
	/// the call, for example through IInjectableCommand.Inject.
	/// </summary>
	public interface ICommand
	{
		void Execute();
	}

	public interface ICommandFactory
	{
		/// <summary>
		/// The new() constraint lets an implementation create the command itself through its
		/// parameterless constructor.
		/// </summary>
		TCommand Build<TCommand>() where TCommand:ICommand, new();


		/// <summary>
		/// Serves commands without a parameterless constructor: the caller supplies the
		/// construction. Because the delegate is typed Func&lt;ICommand&gt;, its result still has
		/// to become a TCommand before it is returned.
		/// </summary>
		TCommand Build<TCommand>(System.Func< ICommand> constructor) where TCommand:ICommand;
	}

	public interface IInjectableCommand : ICommand
	{
		/// <summary>
		/// Passes one dependency per call, with its static type as T, so a command that needs
		/// several dependencies gets several Inject calls.
		/// </summary>
		void Inject<T>(T dependency);
	}
}
#endregion

namespace Assets.World.Terrain
{
	public enum IslandsType
	{
		island_separated0 = 0x00,
		island_separated1 = 0x01,
		island_separated2 = 0x02,
		island_separated3 = 0x03,
		island_separated4 = 0x04
	}
	public enum TerrainLayer
	{
		Sectors=0x00,
		Island,
		Underground
	}
	/// <summary>
	/// None = 0 is the default, so a value left unset reads as None rather than Island.
	/// </summary>
	public enum TerrainType
	{
		None = 0x00,
		Island,
		Grass,
		Desert,
		Dark,
		Snow
	}
	
}



#region ru.albevex.orbix.interfaces.model.buildings
namespace Assets.src.ru.albevex.orbix.world.model.buildings
{
    /// <summary>
    /// производственное строение
    /// </summary>
    public interface IProductionBuilding : global::ru.albevex.orbix.world.model.buildings.IStorageBuilding
    {
        /// <summary>
        /// тип произведенного ресурса
        /// </summary>
        new ResourceType GetProducedResourceType();

        /// <summary>
        /// Output at the current level as a ResourceMap. The next two methods return the same shape
        /// for the next level and the last level, so the three maps describe one building at three
        /// levels.
        /// </summary>
        global::ru.albevex.orbix.world.common.ResourceMap GetResourceProduction();

        global::ru.albevex.orbix.world.common.ResourceMap GetNextLevelResourceProduction();

        global::ru.albevex.orbix.world.common.ResourceMap GetLastLevelResourceProduction();

        float GetProductionFactor();

        void InitTooltip();

        void InitEnemyTooltip();

        void InitEnemyCollectedResource();
    }

	public interface IHubBuilding
	{
		void InitFromStructure(System.Collections.Generic.List<int> unitsList);
	}
}
#endregion

#region Assets.Src.Loader


namespace Assets.Loader {
    public interface ILoaderService {
        void Initialize();

        /// <summary>
        /// The callback is optional and defaults to null here and in StopLoading, so a caller that
        /// needs no notice can leave it out.
        /// </summary>
        void StartLoading(global::System.Action callback = null);

        void StopLoading(global::System.Action callback = null);
    }
}

#endregion

#region Assets.External.NData.NDataExamples.Inventory



namespace Assets.External.NData.NDataExamples.Inventory {
	public enum Slot {
		Shoulders = 0x00,
		Bracers = 0x01,
		Boots = 0x02
	}
}

#endregion

#region Assets.External.NData.NDataExamples.StayingAlive.Statechart

namespace Assets.External.NData.NDataExamples.StayingAlive {
	/// <summary>
	/// State ids 0 to 4 for the NData sample state chart. MainMenu is the default.
	/// </summary>
	public enum GameState {
		MainMenu = 0x00,
		Settings = 0x01,
		Game = 0x02,
		Paused = 0x03,
		GameOver = 0x04
	}
}
#endregion

#region Assets.External.NData.NDataExamples.TextureLoader

namespace Assets.External.NData.NDataExamples.TextureLoader {

	public interface IWwwLoader {
		/// <summary>
		/// Hands the texture to the callback instead of returning it, so the caller must carry on
		/// inside the callback.
		/// </summary>
		void LoadTexture( string url, global::System.Action< global::UnityEngine.Texture2D> callback);
	}
}

#endregion

namespace Assets.Attack.Weapons.Bullets.Base
{
    /// <summary>
    /// Flight strategy for a bullet. OnInitialize receives a BulletBase, OnStart launches at a
    /// target from a start position and returns a float, OnUpdate is given a float t, and GetTarget
    /// reports the target in use.
    /// </summary>
    public interface IBulletType
    {
        float OnStart(ITargetBase target, UnityEngine.Vector3 startPosition);
        void OnUpdate(float t);
        void OnInitialize(BulletBase bulletBase);

        ITargetBase GetTarget();
    }
}

namespace DigitalRuby.ThunderAndLightning
{
    public enum LightningBoltQualitySetting
    {
        UseScript,
        LimitToQualitySetting,
    }

	public enum CameraMode
	{
		Auto,
		Perspective,
		OrthographicXY,
		OrthographicXZ,
		Unknown,
	}

	public interface ICollisionHandler
	{
		/// <summary>
		/// The count is passed apart from the array, so only the first collisionCount entries of
		/// collision should be read.
		/// </summary>
		void HandleCollision(UnityEngine.GameObject obj, UnityEngine.ParticleCollisionEvent[] collision, int collisionCount);
	}
}

namespace AnimationOrTween
{
    /// <summary>
    /// Specify forward, reverse, or toggle
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward are the signs -1 and 1, so a direction can be used as a multiplier.
        /// Toggle is 0 and is the default.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// How a disabled target game object is handled before the animation plays
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Do nothing, animation will not be played
        /// </summary>

        DoNothing = 0,

        /// <summary>
        /// Target game object will be activated before the animation plays
        /// </summary>

        EnableThenPlay = 1,

        /// <summary>
        /// Animation will be played regardless of the game object's enabled state
        /// </summary>

        IgnoreDisabledState = 2,
    }

    /// <summary>
    /// Conditions that must be met before the target game object gets disabled.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Never disable the object
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// Only disable after the playback time reaches 0.0
        /// </summary>

        DisableAfterReverse = -1,

        /// <summary>
        /// Only disable after the playback time reaches animation length
        /// </summary>

        DisableAfterForward = 1,
    }
}

namespace EZData
{
	public delegate void Command();

	public delegate void NotifyPropertyChanged();
	public delegate void SelectionChangeDelegate();
	public delegate void VariableContextChangeDelegate();

	/// <summary>
	/// Insert gives the new position and the inserted Context, remove gives only the position,
	/// reorder gives the old and new positions, and clear gives nothing. A listener that needs a
	/// removed item must therefore keep its own copy.
	/// </summary>
	public delegate void ItemInsertDelegate(int position, Context insertedItem);
	public delegate void ItemRemoveDelegate(int position);
	public delegate void ItemsReorderDelegate(int oldPosition, int newPosition);
	public delegate void ItemsClearDelegate();

	/// <summary>
	/// OnContextChange tells a binding that its data context changed. ReferencedPaths lists the
	/// paths the binding refers to.
	/// </summary>
	public interface IBinding
	{
		void OnContextChange();

		System.Collections.Generic.IList<string> ReferencedPaths { get; }
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// These types keep the lower-case Java-style method names of the Android Play Games library,
	/// such as loadPlayerStats and getPlayerStats.
	/// </summary>
	public interface Stats
	{

		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);

	}

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{

		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();

	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// The where R : Result constraint guarantees that any result passed to onResult can report a
	/// Status through getStatus.
	/// </summary>
	public interface ResultCallback<R>
	where R : Result
	{

		void onResult(R arg_Result_1);

	}

	public interface Result
	{

		Com.Google.Android.Gms.Common.Api.Status getStatus();

	}
}

namespace GooglePlayGames
{
	/// <summary>
	/// Reports progress for an id as a double and answers through the bool callback rather than
	/// through a return value.
	/// </summary>
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// ReadCacheOrNetwork is 0, so it is what an unset DataSource holds.
	/// </summary>
	public enum DataSource
	{
		/// <summary>Settings to enforce loading the data from a cached (low latency) data.</summary>
		ReadCacheOrNetwork,

		/// <summary>Settings to enforce loading data from a (high latency) network source.</summary>
		ReadNetworkOnly,
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// The values are not contiguous, so code must use the named members rather than counting up
	/// from 0.
	/// </summary>
	public enum Gravity
	{
		/// <summary>Push object to the top of its container, not changing its size.</summary>
		TOP = 48,

		/// <summary>Push object to the bottom of its container, not changing its size.</summary>
		BOTTOM = 80,

		/// <summary>Push object to the left of its container, not changing its size.</summary>
		LEFT = 3,

		/// <summary>
		/// Push object to the right of its container, not changing its size.
		/// </summary>
		RIGHT = 5,

		/// <summary>
		/// Place object in the horizontal center of its container, not changing
		/// its size.
		/// </summary>
		CENTER_HORIZONTAL = 1,
	}
}

namespace GooglePlayGames
{
	/// <summary>
	/// Platform hooks for the Play Games client: a platform configuration built from the client
	/// configuration, a token client with reset passed through, player stats delivered to a
	/// callback with a status code, and popup placement by Gravity. The last two take the native
	/// API client as an IntPtr.
	/// </summary>
	internal interface IClientImpl
	{

		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

		TokenClient CreateTokenClient(bool reset);

		void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

		void SetGravityForPopups(System.IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);

	}
}

/*
 * Shared enums and interfaces that other parts of the game code against. The enums cover clan and
 * mail action codes, clan service result codes, attack modes and states, daily and alchemist item
 * kinds, and menu page identifiers. The interfaces set out contracts for object and audio pools,
 * preloading, resource pricing, PvP storages and player buildings. Each building contract extends
 * IPlayerTerrain. Implementations of IGameObjectPoolManager and IResourceHelper appear in
 * GameObjectPoolManager and ResourceHelper.
 */
using System;
using System.Collections.Generic;

using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using UnityEngine;

/// <summary>
/// Every member has an explicit number and the numbers are not contiguous (7000, 7003, 7104 and
/// on), so the number carries the meaning rather than the position in the list.
/// </summary>
public enum ActionCodeType
{
    // OrbixMailService.JOIN_REQUEST = 7000
    JOIN_REQUEST = 7000,
    // внутренн. сервер сообщает что произошло вступление в семью, update, save
    JOIN_TO_CLAN = 7003,
    // OrbixMailService.PROMOTED_IN_RANK = 7106
    PROMOTED_IN_RANK = 7106,
    // OrbixMailService.LOWER_IN_RANK = 7107
    LOWER_IN_RANK = 7107,
    // OrbixMailService.KICK_OUT = 7104
    KICK_OUT = 7104,
    // OrbixMailService.QUIT_CLAN = 7105
    QUIT_CLAN = 7105,
    // OrbixMailService.POST_MAIL = 7110
    POST_MAIL = 7110,
    // OrbixMailService.ACCEPT_JOIN_REQUEST = 7120
    ACCEPT_JOIN_REQUEST = 7120,
    // OrbixMailService.DECLINE_JOIN_REQUEST = 7121
    DECLINE_JOIN_REQUEST = 7121,
    // DONATE_TROOPS_CHAT_REQUEST = 7122
    DONATE_TROOPS_CHAT_REQUEST = 7122,
    // DONATE_TROOPS_REQUEST = 7123
    DONATE_TROOPS_REQUEST = 7123,
	// OrbixMailService.POST_TO_INBOX = 8110
	POST_TO_INBOX = 8110,
	// OrbixMailService.HELP_RECEIVED = 8120
	HELP_RECEIVED = 8120
}

public enum AlchemistItemType
{
    Spell,
    Island,
    Unit,
}

public enum AttackControllerMode
{
    UnitDrop,
    SpellCast,
    Clan,
    None
}
public enum AttackState
{
    PreAttack,
    Attack,
    PostAttack,
    Replay,
    BuildDefence,
    EnemyTurn,
    PostAttackPVP
}



/// <summary>
/// OK, ERR_INCORRECT_PROTOCOL and ERR_ALREADY_IN_GAME take the implicit values 0, 1 and 2, and
/// every later member is numbered explicitly. Casting a raw result such as 5 therefore yields an
/// unnamed value.
/// </summary>
public enum ClanServiceResult
{
    OK,
    ERR_INCORRECT_PROTOCOL,
    ERR_ALREADY_IN_GAME,
    // прохождение боя без полного набора требований
    ERR_CHEAT =11,
    ERR_BAN = 12,
    ERR_RUNTIME = 14,
    ERR_INDEFINITE = 15,
    ERR_DEADLOCK = 16,
    PROFILACTIC_WORK = 17,
    ERR_EMPTY_SOCIAL_ID = 18,
    ERR_ACCESS_DENIED = 102,
    ERR_INVALID_ARGUMENT = 104,
    ERR_NOT_ENOUGH_MONEY = 105,
    ERR_REQUIREMENTS_FAILURE = 106,
    ERR_NOT_FOUND = 109,
    ERR_INTEROP = 110,
    // уже состоит в семье
    ERR_ALREADY_IN_CLAN = 201,
    // не состоит в семье
    ERR_NOT_IN_CLAN = 202,
    // настройки семьи не позволяют отправить приглашение
    ERR_CLAN_SIZE_LIMIT = 203,
    // достигнут лимит приглашений для данного профиля
    ERR_MEMBER_INVITE_LIMIT = 204,
    // достигнут лимит приглашений для данного профиля
    ERR_PROFILE_INVITE_LIMIT = 205,
    // приглашение уже было отправлено
    ERR_REPEATED_INVITE = 206,
    // семья с таким именем уже существует
    ERR_CLAN_NAME_EXISTS = 207,
    // lock то включен
    ERR_CLAN_LOCKED = 208
}

/// <summary>
/// The members are listed out of numeric order (Rec 0, Spell 1, Unit 2), so casts and comparisons
/// follow the numbers, not the listing order.
/// </summary>
public enum DailyItemType
{
    Rec = 0,
    Unit = 2,
    Spell = 1
}

/// <summary>
/// Being const, this string is copied into every call site when the code compiles, so changing it
/// needs a rebuild of the code that uses it.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_leaderboard = "YOUR_LEADERBOARD_ID";
}

/// <summary>
/// No member has an explicit value, so each takes its position starting at 0. Inserting a page in
/// the middle renumbers every page after it.
/// </summary>
public enum GenerateMenuPage
{
    LogAndInbox,
    Clan,
    WindowInfoBuilding,
    NameInputBox,
    SettingsWindow,
    AttackNotification,
    InputBox,
    ClanAwardNotificationWindow,
    BuyResourceWindow,
    WindowBattleDeck,
    WindowBattleCards,
    WindowInfoCard,
    AlchemistWindow,
    WindowSpaceshipInfo,
    AttackMenu,
    OpenShep,
    ArmoryWindow,
    ChangeWeapon,
    AttackDefenceBuildings,
    ReloginWindow,
    WindowChestShop,
    SearchOpponent,
    WindowTutorial,
    WindowPvpBet,
    DiaologGoogleConnect
}
/// <summary>
/// A pool of audio sources set up under the parent passed to Init. PlaySound receives the trigger,
/// clip and volume together, and StopAllSounds stops every sound at once.
/// </summary>
public interface IAudioSourcePool
{
    void Init(GameObject parent);
    void Deinit();
    void PlaySound(SoundTrigger trigger, AudioClip clip, float volume);
    void StopAllSounds();
}

/// <summary>
/// A callback that code holding a battle deck invokes when the deck's unit set changes.
/// </summary>
public interface IBattleDeckListener
{
	void OnChangeDeckUnits();
}

/// <summary>
/// A settable bag of clan fields. InvitingPlayerId carries two meanings, as its own comment
/// describes.
/// </summary>
public interface IClanContext
{
    int ClanId { get; set; }
    int ClanTypeId { get; set; }
    string ClanType { get; set; }
    // предел рейтинга для вступления согласно ClanType
    int MinRating { get; set; }
    // имя семьи
    string Name { get; set; }
    // иконка семьи
    string IconName { get; set; }
    // максимум может быть участников семьи, согласно ClanType
    int MaxMembers { get; set; }
    // текущ. кол-во участников семьи
    int CurrentMembers { get; set; }
    int Rating { get; set; }
    int WarsWon { get; set; }
    // описание
    string Description { get; set; }
    // при чтении информации о семье это поле содержит id профиля откое получили приглашение
    // чтобы принять или отклонить приглашение это поле надо назначить перед вызовом acceptJoinRequest или declineJoinRequest
    int InvitingPlayerId { get; set; }
}

/// <summary>
/// Exposes the IoC container that holds this context's registrations.
/// </summary>
public interface IContextRoot
{
    IoC.IContainer container { get; }
}

/// <summary>
/// In GameObjectPoolManager, SetPool must come first because every other call is forwarded to the
/// pool it stores.
/// </summary>
public interface IGameObjectPoolManager
{
    void SetPool(GameObjectPool pool);
    GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot);
    GameObject Spawn(GameObject prefab);
    void Unspawn(GameObject toDestroy);
    void UnspawnAll();
}

public interface IMissionWinContext
{
    void SetData(generated.com.albevex.orbix.messages.mission.GetMissionsResponse data);
}

/// <summary>
/// Build takes a constructor delegate instead of using a new() constraint, so contexts whose
/// constructors need arguments can still be produced through the factory.
/// </summary>
public interface INdataContextFactory
{
    M Build<M>(Func<M> constructor) where M : EZData.Context;
}

public interface IPlayerAlchemistBuilding : IPlayerTerrain
{
    float CurrentSpellUpgradeTotalTime { get; }
    List<SpellData> AvailableUpgrades { get; }
}

/// <summary>
/// Reports army capacity as occupied space, free space and the occupied space once the queued
/// training finishes, alongside the progress of the unit being trained.
/// </summary>
public interface IPlayerArmyBuilding : IPlayerTerrain
{
    int UsedSpace { get; }
    int AvailableSpace { get; }
    float CurrentUnitTrainingTimeLeft { get; }
    IUnitTrainingQueue TrainingQueue { get; set; }
    int UsedSpaceAfterTraining { get; }

    bool CanBoostTraining();
    UnitData CurrentUnitInfo { get; }
    float CurrentUnitTrainingProgressInPercent { get; }
}

/// <summary>
/// Tracks a cooldown on troop requests. It holds an in-progress flag and the time remaining, and
/// StartCooldownRequestTroops takes an optional remaining time that defaults to 0.
/// </summary>
public interface IPlayerClanBuilding : IPlayerTerrain
{
    bool CooldownRTInProgress { get; set; }
    int GetRequestTroopsNowPriceGem { get; }
    void StartCooldownRequestTroops(float timeRemaingBeforeCompleted = 0);
    float TimeRemainingBeforeCooldownRTCompleted { get; set; }
    float TimeComplateCooldownRT_S { get; }
}

/// <summary>
/// Collect defaults to forceEmptyCollector false and notify_server true, so a call with no
/// arguments leaves both at those values.
/// </summary>
public interface IPlayerProductionBuilding : IPlayerTerrain
{
    ResourceType ProducedResourceType { get; }
    float ProductionFactor { get; }
    int ProducedResourceProduction { get; }
    float ProducedResourceStoredAmount { get; set; }
    void Collect(bool forceEmptyCollector = false, bool notify_server = true);
}

/// <summary>
/// Combines the capacity map with per-resource stored amounts, which DirectSetStoredAmount assigns.
/// </summary>
public interface IPlayerResourceBuilding : IPlayerTerrain
{
    ResourceMap StorageCapacity { get; }
    float GetStoredAmount(ResourceType rt);
    void DirectSetStoredAmount(ResourceType rt, float amount);
}

/// <summary>
/// The base contract shared by every building interface in this file. A terrain slot carries
/// building type, level and data for the current, next and last levels, along with obstacle state,
/// decorations, and its position and layer.
/// </summary>
public interface IPlayerTerrain
{
    int BuildingTypeID { get; set; }
    bool IsOnSector { get; }
    Type BuildingDataType { get; set; }
    Assets.World.Terrain.TerrainType TerrainType { get; set; }
    TerrainShape TerrainShape { get; set; }
    BuildingData BuildingInfoCurrentLevel { get; }
    BuildingData BuildingInfoNextLevel { get; }
    BuildingData BuildingInfoLastLevel { get; }
    int BuildingLevel { get; set; }
    int ObstacleType { get; set; }
    bool BuildingUpgradeInProgress { get; set; }
    bool ObstacleDestructionInProgress { get; set; }
    bool IsFull { get; set; }
    Transform TerrainTransform { get; set; }
    bool IsAnObstacle { get; }
    int FrontDecorationID { get; set; }
    int BackDecorationID { get; set; }

    bool CanHaveBuilding(Type buildingDataType, int buildingTypeID);

    int Position { get; }
    Assets.World.Terrain.TerrainLayer Layer { get; }
    int TerrainID { get; set; }
}

/// <summary>
/// Returns its results through two out lists, buildings and buildingNumbers.
/// </summary>
public interface IPlayerTownHall : IPlayerTerrain
{
    void GetAvailableBuildingsAfterUpgrade(out List<BuildingData> buildings, out List<int> buildingNumbers);
}

/// <summary>
/// Progress and completion are reported through settable delegates, so a subscriber assigns OnEnd
/// and OnCahngeProgress rather than adding to an event.
/// </summary>
public interface IPreloaderManager
{
    Action OnEnd { get; set; }
    Action<int> OnCahngeProgress { get; set; }

    void SetProgress(int val);
}

/// <summary>
/// Sets up and damages PvP storages per resource type, with isEnemy selecting the side.
/// </summary>
public interface IPvpResourceManager
{
    void CreateStorage(int lvl, PlanetSector sector, ResourceType rt, int value, bool isEnemy);
    void SetDamageStorage(ResourceType rt, int resourceVal, bool isEnemy);
}

public interface IResourceHelper
{
    int GetTimeGemPrice(float time);
    int GetResourceGemPrice(ResourceMap resMap);
    int GetResourceGemPrice(string resName, int resources);
}

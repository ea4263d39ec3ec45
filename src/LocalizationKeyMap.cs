using UnityEngine;

/// <summary>
/// Constant keys passed to Localization. The values must match the keys in the localization data
/// exactly, or the lookup finds nothing.
/// </summary>
public class LocalizationKeyMap
{
    /// <summary> Кнопка покупки строителя </summary>
    public const string BUY_BUILDER_TITLE = "BuyBuilderTitle";
    /// <summary> Описание покупки строителя </summary>
    public const string BUY_BUILDER_DESC = "BuyBuilderDesc";
    /// <summary> Кнопка покупки строителя </summary>
    public const string FREE_BUILDER_TITLE = "FreeBuilderTitle";
    /// <summary> Описание покупки строителя </summary>
    public const string FREE_BUILDER_DESC = "FreeBuilderDesc";
    /// <summary>Надпись при попытке покупки строителя без кристов</summary>
    public const string NO_GEMS_TITLE = "NoGemsTitle";
    /// <summary>Описание при попытке покупки строителя без кристов</summary>
    public const string NO_GEMS_DESCRIPTION = "NoGemsDescription";
    /// <summary>кнопка при попытке покупки строителя без кристов</summary>
    public const string NO_GEMS_BTN = "NoGemsBtn";
    /// <summary>Надпись в окошке покупки кристов для посытки войнов </summary>
    public const string CLAN_TROOPS_REQUEST_GEMS_WINDOW_CAPTION = "ClanTroopsRequestGemsWindowCaption";
    /// <summary>текст в окошке покупки кристов для посытки войнов </summary>
    public const string CLAN_TROOPS_REQUEST_GEMS_WINDOW_TEXT = "ClanTroopsRequestGemsWindowText";

    /// <summary> Надпись в окошке покупки ускорения строительства </summary>
    public const string FINISH_UPGRADE_CAPTION = "FinishUpgradeCaption";
    /// <summary> Описание в окошке покупки ускорения строительства </summary>
    public const string FINISH_UPGRADE_DESC = "FinishUpgradeDesc";

    /// <summary> Надпись в окошке покупки ускорения строительства </summary>
    public const string FINISH_CONSTRUCTION_CAPTION = "FinishConstructionCaption";
    /// <summary> Описание в окошке покупки ускорения строительства </summary>
    public const string FINISH_CONSTRUCTION_DESC = "FinishConstructionDesc";

    /// <summary> Надпись в окошке покупки очистки ресурсов </summary>
    public const string FINISH_OBSTACLE_CAPTION = "FinishObstacleRemovalCaption";
    /// <summary> Описание в окошке покупки очистки ресурсов </summary>
    public const string FINISH_OBSTACLE_DESC = "FinishObstacleRemovalDesc";

    /// <summary> Лимит </summary>
    public const string MAX_VAL_TEMPLATE = "{0} max";

    /// <summary>
    /// WI and UI suffixes mark separate keys for the same text in two different screens.
    /// </summary>
    public const string HITPOINTS_DESC_WI = "HitpointsDescWI";

    public const string HITPOINTS_DESC_UI = "HitpointsDescUI";

    public const string TRAINING_COST_DESC_UI = "TrainingCostDescUI";

    /// <summary> Описание в окошке для лечения юнитов UI </summary>
    public const string HEAL_DESC_UI = "HealDescUI";

    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_PRIORITY_TARGET = "UnitInfoPriorityTarget";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_DAMAGE_TYPE = "UnitInfoDamageType";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_ATTACK_RANGE = "UnitInfoAttackRange";
    /// <summary> Описание в окошке юнита </summary>
    public const string RANGED_ATTACK_NAME = "RangedAttackName";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_BARRACKS_SPACE = "UnitInfoBarracksSpace";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_TRAINING_TIME = "UnitInfoTrainingTime";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_MOVEMENT_SPEED = "UnitInfoMovementSpeed";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_FALLING_SPEED = "UnitInfoFallingSpeed";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_HEAL_TYPE = "UnitInfoHealType";
    /// <summary> Описание в окошке юнита </summary>
    public const string UNITINFO_HEAL_RANGE = "UnitInfoHealRange";

    /// <summary> Окошко покупки кристов на еду </summary>
    public const string BUY_FOOD_CAPTION = "BuyFoodCaption";
    /// <summary>
    /// Gold counterpart of the food purchase window caption.
    /// </summary>
    public const string BUY_GOLD_CAPTION = "BuyGoldCaption";
    /// <summary> Окошко покупки кристов на еду </summary>
    public const string BUY_FOOD_DESC = "BuyFoodDesc";
    /// <summary>
    /// Gold counterpart of the food purchase window description.
    /// </summary>
    public const string BUY_GOLD_DESC = "BuyGoldDesc";
    /// <summary>
    /// Message about filling resources.
    /// </summary>
    public const string RES_FILL_MESSAGE = "ResFillMessage";

    /// <summary>
    /// Shop message shown when there is no storage space.
    /// </summary>
    public const string SHOP_NO_STORAGE_SPACE = "ShopNoStorageSpace";

    /// <summary> Описание доп урона от здоровья </summary>
    public const string PRIORITY_TARGET_DAMAGE_NOTE = "PriorityTargetDamageNote";

    /// <summary>
    /// Message used when a building is locked by count.
    /// </summary>
    public const string BUILDING_LOCKEDBY_NUMBER_MESSAGE = "BuildingLockedByNumberMessage";
    /// <summary> Построен максимум </summary>
    public const string BUILDING_MAX_NUMBER_REACHED_MESSAGE = "BuildingMaxNumberReachedMessage";

    /// <summary> Нету сободного места для существ </summary>
    public const string SHOP_NO_EMPTY_TERRAIN = "NoEmptyTerrainMessage";


    /// <summary>
    /// Message asking the player to clear an obstacle before building.
    /// </summary>
    public const string CLEAR_OBSTACLE_TO_BUILD = "ClearObstacleToBuild";

    /// <summary> Вместимость юнитов (WI -> миграции) </summary>
    public const string TROOP_CAPACITY_WI = "TroopCapacityWI";

    /// <summary> Пустой сектор </summary>
    public const string BLANK_SECTOR = "BlankSector";


    /// <summary>
    /// Labels for the building info window.
    /// </summary>
    public const string TYPE_WI = "TypeWI";
    public const string FORM_WI = "FormWI";
    public const string DAMAGE_PER_SECOND_WI = "DamagePerSecondWI";
    public const string ATTACK_RANGE_WI = "AttackRangeWI";
    public const string SPLASH_RANGE_WI = "SplashRangeWI";
    public const string TARGETS_WI = "TargetsWI";
    public const string CAPACITY_WI = "CapacityWI";
    /// <summary>
    /// A second capacity label, kept separate from CAPACITY_WI.
    /// </summary>
    public const string CAPACITY_WI2 = "CapacityWI2";
    public const string PRODUCTION_RATE_WI = "ProductionRateWI";

    /// <summary>
    /// AlbevexHelper.GetTime looks these up as format strings for days, hours, minutes and seconds,
    /// with {0} taking the number. The names differ from the values, so search by value.
    /// </summary>
    public const string Sec_Pref = "SecPref";
    public const string Min_Pref = "MinPref";
    public const string Hour_Pref = "HourPref";
    public const string Day_Pref = "DayPref";

    /// <summary> "Сколько вам не хватает золота?" </summary>
    public const string GOLD_COUNT_TEXT = "GoldCountText";

    /// <summary> "Сколько вам не хватает провизии?" </summary>
    public const string FOOD_COUNT_TEXT = "FoodCountText";

    /// <summary> "Заполнить ресурсы в хранилищах?" </summary>
    public const string FILL_STORAGE_LABEL_TEXT = "FillStorageLabelText";

    /// <summary> You need more {0} </summary>
    public const string YOU_NEED_MORE = "YouNeedMore";

    /// <summary> Buy with another {0} resource </summary>
    public const string BUY_THE_MISSING = "BuyTheMissing";

    /// <summary>
    /// Resource names used when building messages.
    /// </summary>
    public const string FOOD = "Food";

    public const string GOLD = "Gold";



    /// <summary> Текущий уровень (GUI: WindowInfo) </summary>
    public const string CURRENT_LEVEL = "CurrentLevel";

    /// <summary> В процессе (GUI: WindowInfo) </summary>
    public const string IN_PROGRESS = "InProgressTitle";

    /// <summary> Обновить до уровня (GUI: WindowInfo) </summary>
    public const string UPGRADE_TO_LEVEL = "UpgradeToLevel";

    /// <summary> Для обучения требуется казарма {{barracks_level}} уровня (GUI: WindowInfo) </summary>
    public const string LOCK_UNITBARRACK_LEVEL = "LockUnitBarrackLevel";

    /// <summary> Каппасити после тренировки (GUI: WindowInfo) </summary>
    public const string TROOPS_CAPACITY_AFTER_TRAINING = "TroopsCapacityAfterTraining";

    /// <summary> Кнопка тренировки (GUI: WindowInfo) </summary>
    public const string TRAIN_TITLE = "TrainTitle";

    /// <summary> Улучшить казарму (GUI: WindowInfo) </summary>
    public const string UPGRADE_BARRACK = "UpgradeBarrack";

    /// <summary> Улучшить до уровня {currentLvl} (GUI: WindowInfo) </summary>
    public const string UPGRADE_TO_LEVEL_TOWNHALL = "UpgradeToLevelTownHall";

    /// <summary> Улучшить до уровня {currentLvl} (GUI: Арсенала) </summary>
    public const string UPGRADE_TO_LEVEL_ARMORY = "UpgradeToLevelArmory";

    /// <summary> "Для обновления данного хранилища требуется Ратуша {{town_hall_level}} уровня " </summary>
    public const string UPGRADE_STORAGE_MESSAGE = "UpgradeStorageMessage";

    /// <summary>
    /// The constant name and its key value differ. Search by the value when looking for this text.
    /// </summary>
    public const string EXTRA_BARRACKS_SPACE_REQUIRED = "TrainWithGemNoSpaceMessage";

    /// <summary> "Все существа" </summary>
    public const string ALL_TROOPS = "AllTroops";

    /// <summary> "для обновления до уровня {{building_level}} требуется: Ратуша {{town_hall_level}} уровня" </summary>
    public const string UNLOCKS_BUILDINGS = "UnlocksBuildings";

    /// <summary> "Хотите построить здание?" </summary>
    public const string BUILD_QUESTION = "BuildQuestion";

    /// <summary> "Хотите переместить здание?" </summary>
    public const string MOVE_QUESTION = "MoveQuestion";

    /// <summary> "Заполнить хранилище?" </summary>
    public const string STORAGES_FULL_MESSAGE = "StoragesFullMessage";

    /// <summary> "Активировать" - кнопка активации ядра Аструм (GUI: WindowInfo) </summary>
    public const string CORE_ACTIVATION = "CoreActivationButtonName";

    /// <summary> "Ядро Аструм" - Название ядра Аструм (GUI: WindowInfo) </summary>
    public const string CORE_NAME = "CoreName";

    /// <summary> "Ядро активировано" - Название ядра Аструм, когда оно активировано (GUI: WindowInfo) </summary>
    public const string CORE_ACTIVATION_NAME = "CoreActivatedName";

    /// <summary> "Время активации Ядра Аструм" - Название ядра Аструм (GUI: WindowInfo) </summary>
    public const string FINISH_CORE_ACTIVATION_CAPTION = "FinishCoreActivationCaption";

    /// <summary> "Ядро Аструм - Описание для ускорения активации Ядра Аструм (GUI: WindowInfo) </summary>
    public const string FINISH_CORE_ACTIVATION_DESC = "FinishCoreActivationDesc";


    /// <summary>
    /// Description text for the core.
    /// </summary>
    public const string CORE_DESCRIPTION = "CoreDescription";
    /// <summary> "Время перезаполнения источника" </summary>
    public const string REFILL_SOURCE_CAPTION = "RefillSourceCaption";

    /// <summary> "Описание времени перезаполнения источника" </summary>
    public const string REFILL_SOURCE_DESC = "RefillSourceDesc";

    /// <summary> "Золото" - название ресурса Золото </summary>
    public const string SOURCE_TYPE_GOLD_NAME = "SourceTypeGoldName";

    /// <summary> "Провизия" - название ресурса Провизии </summary>
    public const string SOURCE_TYPE_WATER_NAME = "SourceTypeWaterName";

    /// <summary> "Материалы" - название ресурса Материалы </summary>
    public const string SOURCE_TYPE_MATERIAL_NAME = "SourceTypeMaterialName";
    
    /// <summary> "Убрать препятствие" </summary>
    public const string OBSTACLE_TITLE = "RemoveObstacleName";

    /// <summary> "Чтобы очистить данное препятствие, необходимо 'rezult' аструма!" </summary>
    public const string OBSTACLE_DESC = "RemoveObstacleDesc";

    /// <summary> "Чтобы очистить данное препятствие, необходимо 'rezult' аструма!" </summary>
    public const string OBSTACLE_COST = "RemoveObstacleCost";

    /// <summary> "Убрать" - Надпись на кнопке </summary>
    public const string REMOVE_BTN = "RemoveButtonName";



    /// <summary> "Щит:" - Надпись на кнопке </summary>
    public const string Shield_Left = "ShieldLeft";
    #region Galaxy
    /// <summary>
    /// НПС (GUI: GALAXY)
    /// </summary>
    public const string GALAXY_NPC_PLANET_BUTTON_CAPTION = "GalaxyNPCPlanetButtonCaption";
    /// <summary>
    /// Домашняя планета (GUI: GALAXY)
    /// </summary>
    public const string GALAXY_HOME_PLANET_BUTTON_CAPTION = "GalaxyHomePlanetButtonCaption";
    /// <summary>
    /// Освоить регион (GUI: GALAXY)
    /// </summary>
    public const string GALAXY_REGION_EXPLORE_BUTTON_CAPTION = "GalaxyRegionExploreButtonCaption";
    /// <summary>
    /// Свободная планета
    /// </summary>
    public const string GALAXY_FREE_PLANET_TOOLTIP_TITLE = "GalaxyFreePlanetTooltipTitle";
    /// <summary>
    /// Description shown in the free planet tooltip.
    /// </summary>
    public const string GALAXY_FREE_PLANET_TOOLTIP_DESC = "GalaxyFreePlanetTooltipDesc";

    /// <summary>
    /// Caption for the invite friend button.
    /// </summary>
    public const string GALAXY_INVITE_FRIEND_BUTTON_CAPTION = "GalaxyInviteFriendButtonCaption";
    /// <summary>
    /// "Черная дыра"
    /// </summary>
    public const string GALAXY_BLACK_HOLE_BUTTON_CAPTION = "GalaxyBlackHoleButtonCaption";


    #endregion

    /// <summary>
    /// "Щит исчезнет через 15 минут после снятия всех войск с вашей базы (GUI: Sector UI)"
    /// </summary>

    public const string ShieldOffWindowCaption = "ShieldOffWindowCaption";
    /// <summary>
    /// Description in the shield off window, paired with ShieldOffWindowCaption.
    /// </summary>
    public const string ShieldOffWindowDesc = "ShieldOffWindowDesc";

    /// <summary>
    /// Message shown when the entered player name is too short.
    /// </summary>
    public const string PLAYER_NAME_TOO_SHORT_MESSAGE = "PlayerNameTooShortMessage";


    /// <summary>
    /// Alchemist window labels.
    /// </summary>
    public const string ALCHEMIST_WINDOW_TITLE = "AlchemistWindowTitle";
    public const string ALCHEMIST_LEVEL_REQUIRED = "AlchemistLevelRequired";

    /// <summary>
    /// Connection lost window texts.
    /// </summary>
    public const string CONNECTION_LOST_WINDOW_CAPTION = "ConnectionLostWindowCaption";
    public const string CONNECTION_LOST_WINDOW_DESC = "ConnectionLostWindowDesc";
    public const string CONNECTION_LOST_BUTTON_CAPTION = "ConnectionLostButtonCaption";
    /// <summary>
    /// Tab captions for the leaderboard.
    /// </summary>
    public const string TOP_CLANS_TAB = "TopClansTab";
    public const string TOP_PLAYERS_TAB = "TopPlayersTab";
    public const string TOP_FRIENDS_TAB = "TopFriendsTab";
    public const string TOP_LEAGUES_TAB = "TopLeaguesTab";

    /// <summary>
    /// Clan screen labels.
    /// </summary>
    public const string CLAN_MEMBER_VIEW_CLAN = "ClanMemberViewClan";

    public const string CLAN_SEARCH_TAB = "ClanSearchTab";
    public const string CLAN_MY_CLAN_TAB = "ClanMyClanTab";

    public const string CLAN_CREATE_TAB = "ClanCreateTab";
    public const string CLAN_JOIN_TAB = "ClanJoinTab";

    /// <summary>
    /// Messages about unlocks and work already in progress. The SPELL and UNIT constants map to
    /// Alchemist and Academy keys.
    /// </summary>
    public const string ALCHEMIST_LEVEL_TO_UPGRADE_MESSAGE = "AlchemistLevelToUpgradeMessage";
    public const string ALCHEMIST_LEVEL_TO_UNLOCK_MESSAGE = "AlchemistLevelToUnlockMessage";
    public const string BARRAKS_LEVEL_TO_UNLOCK_MESSAGE = "BarraksLevelToUnlockMessage";
    public const string SPELL_IN_PROGRESS_MESSAGE = "AlchemistInProgressMessage";
    public const string UNIT_IN_PROGRESS_MESSAGE = "AcademyInProgressMessage";

    public const string SPELL_UPGRADE_WINDOW_CAPTION = "SpellUpgradeWindowCaption";
    /// <summary>
    /// WindowInfoSpellContext uses this same key as a literal string. If the key is renamed, that
    /// literal must be renamed too.
    /// </summary>
    public const string SPELL_INFO_WINDOW_CAPTION = "SpellInfoWindowCaption";
    public const string ALCHEMIST_UPGRADE_REQUIRED_LABEL = "AlchemistUpgradeRequiredLabel";
    /// <summary>
    /// Labels for the spell info window.
    /// </summary>
    public const string INFO_DAMAGE_LABEL = "InfoDamageLabel";
    public const string SPELL_HEALING_LBL = "SpellHealingLbl";

    public const string SPELL_DURATION_LBL = "SpellDurationLbl";

    public const string FOG_TOWER_RADIUS = "FogTowerRadius";

    public const string METEOR = "Meteor";

   

}

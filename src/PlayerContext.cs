/*
 * Holds one player's bindable UI state as EZData properties and collections that views read:
 * identity, clan, league, currency, experience and resource lists. LoadPlayer or LoadEnemyPlayer
 * builds the PlayerModel for the matching injected profile manager and injects it. It then
 * subscribes handlers that copy each profile change into a property, and empties the resource
 * collections before every planet load. The experience setters keep ExperienceSlider in step with
 * the level bounds, and clan position changes derive a color and a text. Injection must be
 * complete before either Load method runs, because both use the injected services immediately.
 */
using IoC;
using Debug = UnityEngine.Debug;
using EZData;
using System;
using System.Collections.Generic;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using ru.albevex.orbix.unils.extensions;


public class PlayerContext : Context
{
    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public IEnemyProfileManager EnemyProfileManager { private get; set; }
    
    [Inject]
    public IGameDataManager GameDataManager { set; private get; }
    
    [Inject]
    public IGameManager GameManager { private get; set; }

    [Inject]
    public INdataContextFactory NdataContextFactory { protected get; set; }

    [Inject]
    public ISoundManager SoundManager { private get; set; }
    
    [Inject]
    public IContainer Container { private get; set; }
    
    [Inject]
    public ru.albevex.orbix.world.model.IProfiles Profiles { private get; set; }
    
    public Transform StarFromPosTransform;
    public Vector3 StarFromPos;
    /// <summary>
    /// Created by LoadPlayer or LoadEnemyPlayer. The resource handlers and OnGameStateChanged
    /// dereference it, so it stays null until one of those methods has run.
    /// </summary>
    public PlayerModel viewModel;
    /// <summary>
    /// Set only by the bool constructor, where it is true for a player who is not being visited.
    /// With the parameterless constructor it stays false, and LoadPlayer then subscribes to
    /// display-name changes only.
    /// </summary>
    public bool currentPlayer;
    /// <summary>
    /// Backing field for PlayerStatusInClan. Until it is set it holds 0, which matches none of the
    /// named StatusInClan members.
    /// </summary>
    private StatusInClan _playerStatusInClan;
    
    #region Properties
   
    public Action<float> OnExperienceSliderValueChanges { get; set; }
    /// <summary>
    /// Each Property below pairs a private readonly instance with a public accessor for bindings
    /// and a plain get/set wrapper. The wrapper writes through SetValue, so OnChange handlers such
    /// as the clan position one run on each write.
    /// </summary>
    private readonly Property<int> _privateIdProperty = new Property<int>();
    public Property<int> IdProperty { get { return _privateIdProperty; } }
    public int Id { get { return IdProperty.GetValue(); } set { IdProperty.SetValue(value); } }
    
    private readonly Property<int> _privateClanIdProperty = new Property<int>();
    public Property<int> ClanIdProperty { get { return _privateClanIdProperty; } }
    public int ClanId { get { return ClanIdProperty.GetValue(); } set { ClanIdProperty.SetValue(value); } }
    
    private readonly Property<string> _privateClanNameProperty = new Property<string>();
    public Property<string> ClanNameProperty { get { return _privateClanNameProperty; } }
    public string ClanName { get { return ClanNameProperty.GetValue(); } set { ClanNameProperty.SetValue(value); } }
    
    private readonly Property<int> _privateLeagueIdProperty = new Property<int>();
    public Property<int> LeagueIdProperty { get { return _privateLeagueIdProperty; } }
    public int LeagueId { get { return LeagueIdProperty.GetValue(); } set { LeagueIdProperty.SetValue(value); } }
    
    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }
    
    private readonly Property<bool> _privateIsInClanProperty = new Property<bool>();
    public Property<bool> IsInClanProperty { get { return _privateIsInClanProperty; } }
    public bool IsInClan { get { return IsInClanProperty.GetValue(); } set { IsInClanProperty.SetValue(value); } }
    
    private readonly Property<bool> _privateExperienceHintVisibleProperty = new Property<bool>();
    public Property<bool> ExperienceHintVisibleProperty { get { return _privateExperienceHintVisibleProperty; } }
    public bool ExperienceHintVisible { get { return ExperienceHintVisibleProperty.GetValue(); } set { ExperienceHintVisibleProperty.SetValue(value); } }
    
    private readonly Property<bool> _privateRatingHintVisibleProperty = new Property<bool>();
    public Property<bool> RatingHintVisibleProperty { get { return _privateRatingHintVisibleProperty; } }
    public bool RatingHintVisible { get { return RatingHintVisibleProperty.GetValue(); } set { RatingHintVisibleProperty.SetValue(value); } }
    
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    public Property<int> LevelProperty { get { return _privateLevelProperty; } }
    public int Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }
    
    private readonly Property<bool> _privateShowAddExpAnimProperty = new Property<bool>();
    public Property<bool> ShowAddExpAnimProperty { get { return _privateShowAddExpAnimProperty; } }
    public bool ShowAddExpAnim { get { return ShowAddExpAnimProperty.GetValue(); } set { ShowAddExpAnimProperty.SetValue(value); } }
    
    private readonly Property<int> _privateGoldProperty = new Property<int>();
    public Property<int> GoldProperty { get { return _privateGoldProperty; } }
    public int Gold { get { return GoldProperty.GetValue(); } set { GoldProperty.SetValue(value); } }
    
    private readonly Property<int> _privateGemsProperty = new Property<int>();
    public Property<int> GemsProperty { get { return _privateGemsProperty; } }
    public int Gems { get { return GemsProperty.GetValue(); } set { GemsProperty.SetValue(value); } }
    
    private readonly Property<int> _privateBuildersFreeProperty = new Property<int>();
    public Property<int> BuildersFreeProperty { get { return _privateBuildersFreeProperty; } }
    public int BuildersFree { get { return BuildersFreeProperty.GetValue(); } set { BuildersFreeProperty.SetValue(value); } }
    
    private readonly Property<int> _privateBuildersMaxProperty = new Property<int>();
    public Property<int> BuildersMaxProperty { get { return _privateBuildersMaxProperty; } }
    public int BuildersMax { get { return BuildersMaxProperty.GetValue(); } set { BuildersMaxProperty.SetValue(value); } }
    
    private readonly Property<int> _privateExperienceProperty = new Property<int>();
    public Property<int> ExperienceProperty { get { return _privateExperienceProperty; } }
    /// <summary>
    /// Sets the slider to the share of the current level that is filled. While the span between
    /// the current and next level thresholds is not positive, the slider is set to 0.
    /// </summary>
    public int Experience { get { return ExperienceProperty.GetValue(); } set { ExperienceProperty.SetValue(value); float span = (float)ExperienceToNextLevel - ExperienceToCurrentLevel; ExperienceSlider = span > 0 ? ((float)value - ExperienceToCurrentLevel) / span : 0f; } }
    
    private readonly Property<int> _privateExperienceToCurrentLevelProperty = new Property<int>();
    public Property<int> ExperienceToCurrentLevelProperty { get { return _privateExperienceToCurrentLevelProperty; } }
    /// <summary>
    /// This setter measures progress inside the current level: 150 experience with levels at 100
    /// and 200 gives (150-100)/(200-100) = 0.5. The Experience setter uses the same measure.
    /// Equal level bounds set the slider to 0.
    /// </summary>
    public int ExperienceToCurrentLevel { get { return ExperienceToCurrentLevelProperty.GetValue(); } set { ExperienceToCurrentLevelProperty.SetValue(value); float span = (float)ExperienceToNextLevel - value; ExperienceSlider = span > 0 ? ((float)Experience - value) / span : 0f; } }
    
    /// <summary>
    /// Setting this bound alone does not recompute ExperienceSlider. The slider uses whatever this
    /// holds when Experience or ExperienceToCurrentLevel is next set, so set this bound before
    /// those two.
    /// </summary>
    private readonly Property<int> _privateExperienceToNextLevelProperty = new Property<int>();
    public Property<int> ExperienceToNextLevelProperty { get { return _privateExperienceToNextLevelProperty; } }
    public int ExperienceToNextLevel { get { return ExperienceToNextLevelProperty.GetValue(); } set { ExperienceToNextLevelProperty.SetValue(value); } }
    
    /// <summary>
    /// Holds progress through the current level as a fraction. In this class it is written only by
    /// the Experience and ExperienceToCurrentLevel setters.
    /// </summary>
    private readonly Property<float> _privateExperienceSliderProperty = new Property<float>();
    public Property<float> ExperienceSliderProperty { get { return _privateExperienceSliderProperty; } }
    public float ExperienceSlider { get { return ExperienceSliderProperty.GetValue(); } set { ExperienceSliderProperty.SetValue(value); } }
    
    private readonly Property<int> _privateFoodBreadProperty = new Property<int>();
    public Property<int> FoodBreadProperty { get { return _privateFoodBreadProperty; } }
    public int FoodBread { get { return FoodBreadProperty.GetValue(); } set { FoodBreadProperty.SetValue(value); } }
    
    private readonly Property<int> _privateRatingProperty = new Property<int>();
    public Property<int> RatingProperty { get { return _privateRatingProperty; } }
    public int Rating { get { return RatingProperty.GetValue(); } set { RatingProperty.SetValue(value); } }
    
    /// <summary>
    /// This and the other resource collections below are emptied together in OnGameStateChanged
    /// before each planet load.
    /// </summary>
    private readonly Collection<ResourceContext> _privateResources = new Collection<ResourceContext>(false);
    public Collection<ResourceContext> Resources { get { return _privateResources; } }
    
    private readonly Collection<ResourceContext> _privateMaterialResources = new Collection<ResourceContext>(false);
    public Collection<ResourceContext> MaterialResources { get { return _privateMaterialResources; } }
    
    private readonly Collection<ResourceContext> _privateFoodResources = new Collection<ResourceContext>(false);
    public Collection<ResourceContext> FoodResources { get { return _privateFoodResources; } }
    
    /// <summary>
    /// Starts as null and is read and written through the context's Value rather than through a
    /// Property.
    /// </summary>
    public readonly VariableContext<ResourceContext> CurrentGoldResourceEzVariableContext = new VariableContext<ResourceContext>(null);
    public ResourceContext CurrentGoldResource { get { return CurrentGoldResourceEzVariableContext.Value; } set { CurrentGoldResourceEzVariableContext.Value = value; } }
    
    private readonly Collection<ResourceContext> _privateResourcesWithoutGold = new Collection<ResourceContext>(false);
    public Collection<ResourceContext> ResourcesWithoutGold { get { return _privateResourcesWithoutGold; } }
    
    private readonly Collection<ResourceContext> _privateResourcesWithoutGoldSecondRow = new Collection<ResourceContext>(false);
    public Collection<ResourceContext> ResourcesWithoutGoldSecondRow { get { return _privateResourcesWithoutGoldSecondRow; } }
    
    private readonly Property<bool> _privateHaveClanBuildingProperty = new Property<bool>();
    public Property<bool> HaveClanBuildingProperty { get { return _privateHaveClanBuildingProperty; } }
    public bool HaveClanBuilding { get { return HaveClanBuildingProperty.GetValue(); } set { HaveClanBuildingProperty.SetValue(value); } }
    
    /// <summary>
    /// ClanDeltaPosInt drives ClanDeltaPosStr and ClanColorDeltaPos through
    /// OnChangeClanPositionProperty, but only in instances built with the parameterless
    /// constructor.
    /// </summary>
    private readonly Property<int> _privateClanDeltaPosIntProperty = new Property<int>();
    public Property<int> ClanDeltaPosIntProperty { get { return _privateClanDeltaPosIntProperty; } }
    public int ClanDeltaPosInt { get { return ClanDeltaPosIntProperty.GetValue(); } set { ClanDeltaPosIntProperty.SetValue(value); } }
    
    private readonly Property<string> _privateClanDeltaPosStrProperty = new Property<string>();
    public Property<string> ClanDeltaPosStrProperty { get { return _privateClanDeltaPosStrProperty; } }
    public string ClanDeltaPosStr { get { return ClanDeltaPosStrProperty.GetValue(); } set { ClanDeltaPosStrProperty.SetValue(value); } }
    
    private readonly Property<int> _privateClanPositionProperty = new Property<int>();
    public Property<int> ClanPositionProperty { get { return _privateClanPositionProperty; } }
    public int ClanPosition { get { return ClanPositionProperty.GetValue(); } set { ClanPositionProperty.SetValue(value); } }
    
    private readonly Property<Color> _privateClanColorDeltaPosProperty = new Property<Color>();
    public Property<Color> ClanColorDeltaPosProperty { get { return _privateClanColorDeltaPosProperty; } }
    public Color ClanColorDeltaPos { get { return ClanColorDeltaPosProperty.GetValue(); } set { ClanColorDeltaPosProperty.SetValue(value); } }
    
    private readonly Property<string> _privateTitleInClanProperty = new Property<string>();
    public Property<string> TitleInClanProperty { get { return _privateTitleInClanProperty; } }
    public string TitleInClan { get { return TitleInClanProperty.GetValue(); } set { TitleInClanProperty.SetValue(value); } }
    
    private readonly Property<int> _privateClanTroopsReceivedProperty = new Property<int>();
    public Property<int> ClanTroopsReceivedProperty { get { return _privateClanTroopsReceivedProperty; } }
    public int ClanTroopsReceived { get { return ClanTroopsReceivedProperty.GetValue(); } set { ClanTroopsReceivedProperty.SetValue(value); } }
    
    private readonly Property<int> _privateClanTroopsDonatedProperty = new Property<int>();
    public Property<int> ClanTroopsDonatedProperty { get { return _privateClanTroopsDonatedProperty; } }
    public int ClanTroopsDonated { get { return ClanTroopsDonatedProperty.GetValue(); } set { ClanTroopsDonatedProperty.SetValue(value); } }
    
    private readonly Property<bool> _privateIsFoodInfoVisibleProperty = new Property<bool>();
    public Property<bool> IsFoodInfoVisibleProperty { get { return _privateIsFoodInfoVisibleProperty; } }
    public bool IsFoodInfoVisible { get { return IsFoodInfoVisibleProperty.GetValue(); } set { IsFoodInfoVisibleProperty.SetValue(value); } }
    
    private readonly Property<bool> _privateIsMaterialInfoVisibleProperty = new Property<bool>();
    public Property<bool> IsMaterialInfoVisibleProperty { get { return _privateIsMaterialInfoVisibleProperty; } }
    public bool IsMaterialInfoVisible { get { return IsMaterialInfoVisibleProperty.GetValue(); } set { IsMaterialInfoVisibleProperty.SetValue(value); } }
    
    private readonly Property<bool> _privateIsGoldInfoVisibleProperty = new Property<bool>();
    public Property<bool> IsGoldInfoVisibleProperty { get { return _privateIsGoldInfoVisibleProperty; } }
    public bool IsGoldInfoVisible { get { return IsGoldInfoVisibleProperty.GetValue(); } set { IsGoldInfoVisibleProperty.SetValue(value); } }
    
    private readonly Property<string> _privateStatusInClanStrProperty = new Property<string>();
    public Property<string> StatusInClanStrProperty { get { return _privateStatusInClanStrProperty; } }
    public string StatusInClanStr { get { return StatusInClanStrProperty.GetValue(); } set { StatusInClanStrProperty.SetValue(value); } }
    
    private readonly Property<Color> _privateColorInClanProperty = new Property<Color>();
    public Property<Color> ColorInClanProperty { get { return _privateColorInClanProperty; } }
    public Color ColorInClan { get { return ColorInClanProperty.GetValue(); } set { ColorInClanProperty.SetValue(value); } }
    
    private readonly Property<string> _privateLeagueIconProperty = new Property<string>();
    public Property<string> LeagueIconProperty { get { return _privateLeagueIconProperty; } }
    public string LeagueIcon { get { return LeagueIconProperty.GetValue(); } set { LeagueIconProperty.SetValue(value); } }
    
    private readonly Property<string> _privateLeagueRankRomanProperty = new Property<string>();
    public Property<string> LeagueRankRomanProperty { get { return _privateLeagueRankRomanProperty; } }
    public string LeagueRankRoman { get { return LeagueRankRomanProperty.GetValue(); } set { LeagueRankRomanProperty.SetValue(value); } }
    #endregion

    /// <summary>
    /// Looked up anew through GetRootContext on every access; it is not cached.
    /// </summary>
    private RootContext rootContext
    {
        get { return this.GetRootContext(); }
    }

    /// <summary>
    /// Reads the singleton each time. LoadPlayer's name-resize subscription and both hint methods
    /// need it to be set when they run.
    /// </summary>
    private MainMenuController mmController { get { return MainMenuController.Instance; } }

    private void OnExperienceVariation(int exp)
    {
        Experience = exp;
    }

    /// <summary>
    /// Updates only the upper level bound; see ExperienceToNextLevel for why the slider waits for
    /// the next experience change.
    /// </summary>
    private void OnMaxExperienceVariation(int maxExp)
    {
        ExperienceToNextLevel = maxExp;
    }

    /// <summary>
    /// Both this handler and OnCupsVariation write Rating, so the value shown comes from whichever
    /// event fired last.
    /// </summary>
    private void OnRatingVariation(int rating)
    {
        Rating = rating;
    }
    /// <summary>
    /// withNotification is ignored; only the level number is stored.
    /// </summary>
    private void OnLevelVariation(int level, bool withNotification)
    {
        Level = level;
    }
    private void OnGemVaritation(int gems)
    {
        Gems = gems;
    }
    private void OnCupsVariation(int val)
    {
        Rating = val;
    }
    private void OnLeagueVariation(int leagueId)
    {
        // A league with data gets the medium icon for its type. An unknown id clears the rank and
        // falls back to the icon for type 0.
        if (GameDataManager.GetLeagueData(leagueId) != null)
        {
            LeagueIcon = AlbevexHelper.GetLeagueIconNameMedium(GameDataManager.GetLeagueData(leagueId).LeagueType);
            // The rank is that many leading characters of "III": LeagueLevel 2 gives "II" and 0
            // gives an empty string. A level above 3 or below 0 makes Substring throw
            // ArgumentOutOfRangeException.
            LeagueRankRoman = ("III").Substring(0, (int) GameDataManager.GetLeagueData(leagueId).LeagueLevel);
        }
        else
        {
            LeagueRankRoman = string.Empty;
            LeagueIcon = AlbevexHelper.GetLeagueIconNameMedium(0);    
        }
    }
    private void OnClanNameVariation(string clanName)
    {
        ClanName = clanName;
    }
    
    /// <summary>
    /// The factory invokes the lambda to make the instance, which is named after the enum value
    /// (for example "Gold"). Initialize runs before the context is returned, so callers receive it
    /// already initialized.
    /// </summary>
    public ResourceContext CreateResourceContext(ResourceType resource, IProfileManager userProfileManager)
    {
        var resourceContext = NdataContextFactory.Build<ResourceContext>(() =>
        {
            return new ResourceContext(this, resource, userProfileManager) { Name = resource.ToString(), };
        });

        resourceContext.Initialize();
        return resourceContext;
    }
    /// <summary>
    /// Only this constructor hooks clan position changes; the bool overload does not chain to it.
    /// </summary>
    public PlayerContext()
    {
        ClanPositionProperty.OnChange += OnChangeClanPositionProperty;
        ClanDeltaPosIntProperty.OnChange += OnChangeClanPositionProperty;
    }

    /// <summary>
    /// Leaves the clan position handlers unsubscribed, so ClanDeltaPosStr and ClanColorDeltaPos are
    /// not derived in contexts built this way.
    /// </summary>
    public PlayerContext(bool isVisitPlayer)
    {
        currentPlayer = !isVisitPlayer;
    }

    ~PlayerContext()
    {
    }

    /// <summary>
    /// Wires this context to the enemy profile: creates and injects the view model with the enemy
    /// manager, adds gold, and subscribes every profile event. Calling it again attaches each
    /// handler a second time.
    /// </summary>
    public void LoadEnemyPlayer()
    {
        viewModel = new PlayerModel(this, EnemyProfileManager);
        Container.Inject(viewModel);
        viewModel.AddResource(ResourceType.Gold);
        // Empties the resource collections before each planet load, so they hold only what is
        // added after the load begins.
        GameManager.OnBeforePlanetLoaded = GameManager.OnBeforePlanetLoaded + OnGameStateChanged;

        EnemyProfileManager.OnDisplayNameChanged += OnDisplayNameChanged;
        EnemyProfileManager.OnExperienceVariation += OnExperienceVariation;
        EnemyProfileManager.OnMaxExperienceVariation += OnMaxExperienceVariation;
        // Combined and reassigned instead of using +=; this has the same effect and keeps the
        // handlers already attached.
        EnemyProfileManager.OnLevelVariation = EnemyProfileManager.OnLevelVariation + OnLevelVariation;
        EnemyProfileManager.OnRatingVariation += OnRatingVariation;
        EnemyProfileManager.OnGemVariation += OnGemVaritation;
        EnemyProfileManager.OnCupsVariation += OnCupsVariation;
        // Forwards each list of newly unlocked resource types to the view model created above.
        EnemyProfileManager.OnUnlockedResourceTypeVariation += delegate(List<ResourceType> unlocked)
        {
            this.viewModel.AddResourceGroup(unlocked);
        };
        EnemyProfileManager.OnLeagueVariation += OnLeagueVariation;
        EnemyProfileManager.OnClanNameVariation += OnClanNameVariation;

        ClanId = -1;
    }
    
    /// <summary>
    /// Same wiring as LoadEnemyPlayer but against the user's profile. A visited player, where
    /// currentPlayer is false, gets only the name subscription and no gold resource.
    /// </summary>
    public void LoadPlayer()
    {
        viewModel = new PlayerModel(this, UserProfileManager);
        Container.Inject(viewModel);
        GameManager.OnBeforePlanetLoaded = GameManager.OnBeforePlanetLoaded + OnGameStateChanged;

        UserProfileManager.OnDisplayNameChanged += OnDisplayNameChanged;
        if (currentPlayer)
        {
            viewModel.AddResource(ResourceType.Gold);
           

            UserProfileManager.OnExperienceVariation += OnExperienceVariation;
            UserProfileManager.OnMaxExperienceVariation += OnMaxExperienceVariation;
            UserProfileManager.OnLevelVariation = UserProfileManager.OnLevelVariation + OnLevelVariation;
            UserProfileManager.OnRatingVariation += OnRatingVariation;
            UserProfileManager.OnGemVariation += OnGemVaritation;
            UserProfileManager.OnCupsVariation +=  OnCupsVariation;
            UserProfileManager.OnUnlockedResourceTypeVariation += delegate(List<ResourceType> unlocked)
            {
                this.viewModel.AddResourceGroup(unlocked);
            };
            // A clan level above 0 counts as having the clan building, the same threshold as the
            // level >= 1 check made after the planet loads.
            UserProfileManager.OnChangeClanLevel += delegate(int level) { HaveClanBuilding = level > 0; };

            // Rechecks the clan castle on the user's planet after every planet load; a missing
            // building counts as not having one.
            GameManager.OnAfterPlanetLoaded = GameManager.OnAfterPlanetLoaded + (() =>
            {
                var building = Profiles.UserPlanet.GetBuilding(BuildingType.ClanCastle);
                HaveClanBuilding = (building != null) && (building.GetLevel() >= 1);
            });
            // Binds to the controller instance present at this moment, and that instance is the
            // one resized on each later name change.
            NameProperty.OnChange += mmController.ResizePlayerNameBg;
            // Gems is read once here; later values arrive through OnGemVariation.
            Gems = UserProfileManager.GetGems();
            ClanId = -1;
        }
        
    }
    
    private void OnDisplayNameChanged(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Also clears the view model's unlockedResources, so that list and the collections start empty
    /// together.
    /// </summary>
    private void OnGameStateChanged()
    {
        ResourcesWithoutGold.Clear();
        ResourcesWithoutGoldSecondRow.Clear();
        Resources.Clear();
        MaterialResources.Clear();
        FoodResources.Clear();
        viewModel.unlockedResources.Clear();
    }
    
    /// <summary>
    /// Reads only ClanDeltaPosInt, even when ClanPosition triggered the call. For example, -3 gives
    /// red "3", 5 gives green "5", and 0 gives red "=", because the color test is strictly &gt; 0.
    /// </summary>
    public void OnChangeClanPositionProperty()
    {
        if (ClanDeltaPosInt > 0)
            ClanColorDeltaPos = GUIConfig.GREEN;
        else
            ClanColorDeltaPos = GUIConfig.RED;

        if (ClanDeltaPosInt != 0)
            ClanDeltaPosStr = (Mathf.Abs(ClanDeltaPosInt)).ToString();
        else
            ClanDeltaPosStr = "=";
    }

    /// <summary>
    /// Setting the status refreshes the localized label and, for the root player, the clan
    /// leadership flags and leave-button sprites.
    /// </summary>
    public StatusInClan PlayerStatusInClan
    {
        get { return _playerStatusInClan; }
        set
        {
            _playerStatusInClan = value;
            // The key is "ClanMember" followed by the enum member's name, e.g.
            // "ClanMemberCo_Leader". An undefined value yields its number instead.
            StatusInClanStr = Localization.Localize("ClanMember" + _playerStatusInClan);
            // Root clan state changes only when this context is the root player and MyClan exists;
            // other players' statuses update the label alone.
            if (rootContext.Player.Id == Id && rootContext.MyClan != null)
            {
                rootContext.MyClan.IsLeaderOrCo = (value == StatusInClan.Co_Leader || value == StatusInClan.Leader);
                // The clan window's selected clan gets the same flag and button sprite only when
                // it is the user's own clan.
                if (rootContext.ClanWindow != null && rootContext.ClanWindow.SelectedClan != null && (rootContext.MyClan.ClanId == rootContext.ClanWindow.SelectedClan.ClanId))
                {
                    rootContext.ClanWindow.SelectedClan.IsLeaderOrCo = (value == StatusInClan.Co_Leader || value == StatusInClan.Leader);
                    rootContext.ClanWindow.SelectedClan.BtnLeaveSpriteName = rootContext.ClanWindow.SelectedClan.CanLeave() ? GUIConfig.GREEN_BTN_SPRITE : GUIConfig.GRAY_BTN_SPRITE;
                }
                rootContext.MyClan.BtnLeaveSpriteName = rootContext.MyClan.CanLeave() ? GUIConfig.GREEN_BTN_SPRITE : GUIConfig.GRAY_BTN_SPRITE;
            }
        }
    }
    
    /// <summary>
    /// Shows the hint, plays the info-open sound and blocks the GUI. No method in this class sets
    /// ExperienceHintVisible back to false.
    /// </summary>
    public void ShowExperienceHint()
    {
        ExperienceHintVisible = true;
        SoundManager.PlayOnce(SoundTrigger.Material_Info_Open, true);
        mmController.SetBlockGui(true, true);
    }

    /// <summary>
    /// Same steps as ShowExperienceHint, applied to the rating hint.
    /// </summary>
    public void ShowRatingHint()
    {
        RatingHintVisible = true;
        SoundManager.PlayOnce(SoundTrigger.Material_Info_Open, true);
        mmController.SetBlockGui(true, true);
    }

    /// <summary>
    /// Backed by short, with values 1 to 4. The member name, not its number, forms the localization
    /// key in PlayerStatusInClan.
    /// </summary>
    public enum StatusInClan : short
    {
        Leader = 1,
        Co_Leader = 2,
        Elder = 3,
        Member = 4,
    }
}

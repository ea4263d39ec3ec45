/*
 * Holds the top-level EZData context of the menu GUI: one bindable slot per window or sub-context,
 * each paired with a plain C# property that reads or writes it. Most slots are VariableContext
 * wrappers and a few are Property holders. The constructor keeps the model and subscribes to
 * MyClan changes, so the clan castle building's icon follows the player's clan.
 * HideAllResourceDetails closes resource info panels and hints for both the player and the player
 * of the current planet. It plays at most one tap sound per player context and then unblocks the
 * GUI.
 */
using Assets.GUI.src.ndata;
using EZData;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using IoC;
using src.Windows.ShopUnits;
using src.Windows.BattleDeckSettings;

public class RootContext : Context
{
    /// <summary>
    /// Stored by the constructor; no member shown here reads it.
    /// </summary>
    private RootModel model;
    /// <summary>
    /// Injected by the IoC container; while it, its user profile or its planet is null,
    /// OnChangeMyClan does nothing.
    /// </summary>
    [Inject]
    public IProfiles Profiles { private get; set; }

    /// <summary>
    /// The subscription is made at construction, so each later assignment to MyClan runs
    /// OnChangeMyClan.
    /// </summary>
    public RootContext(RootModel model)
    {
        this.model = model;
        MyClanEzVariableContext.OnChange += OnChangeMyClan;
    }

    public void OnChangeMyClan()
    {
        // Nested checks: profile source and user profile first, then the planet; if any is
        // missing, the update is skipped without notice.
        if ( Profiles != null && Profiles.UserProfile!=null)
            if (Profiles.UserPlanet != null)
            {
                // Asks the planet for its clan castle and casts it to the castle type so
                // InitClanIcon can be called.
                ClanCastleBuillding building = (ClanCastleBuillding)Profiles.UserPlanet.GetBuilding(BuildingType.ClanCastle);

                // A null MyClan and a ClanId of -1 both pass an empty string, so in either case
                // the castle gets no clan icon.
                if (building != null)
                    building.InitClanIcon(this.MyClan != null && this.MyClan.ClanId != -1 ? this.MyClan.IconName : string.Empty);
            }
    }

    /// <summary>
    /// Looked up on each access; HideAllResourceDetails uses it for sounds and GUI blocking.
    /// </summary>
    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    /// <summary>
    /// Each slot below pairs a readonly VariableContext with a property that forwards to its Value.
    /// The wrapper object never changes, only the value inside it, and every slot starts at its
    /// type's default until code assigns a context.
    /// </summary>
    public readonly VariableContext<ChangeWeaponContext> ChangeWeaponEzVariableContext = new VariableContext<ChangeWeaponContext>(default(ChangeWeaponContext));

    public ChangeWeaponContext ChangeWeapon
    {
        get { return ChangeWeaponEzVariableContext.Value; }
        set { ChangeWeaponEzVariableContext.Value = value; }
    }

    public readonly VariableContext<BattleDeckSettingContext> BattleDeckSettingEzVariableContext = new VariableContext<BattleDeckSettingContext>(default(BattleDeckSettingContext));

    public BattleDeckSettingContext BattleDeckSetting
    {
        get { return BattleDeckSettingEzVariableContext.Value; }
        set { BattleDeckSettingEzVariableContext.Value = value; }
    }


    public readonly VariableContext<AlchemistWindowContext> AlchemistWindowEzVariableContext = new VariableContext<AlchemistWindowContext>(default(AlchemistWindowContext));

    public AlchemistWindowContext AlchemistWindow
    {
        get { return AlchemistWindowEzVariableContext.Value; }
        set { AlchemistWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ArmoryWindowContext> ArmoryWindowEzVariableContext = new VariableContext<ArmoryWindowContext>(default(ArmoryWindowContext));

    public ArmoryWindowContext ArmoryWindow
    {
        get { return ArmoryWindowEzVariableContext.Value; }
        set { ArmoryWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<OpenShepContext> OpenShepContextEzVariableContext = new VariableContext<OpenShepContext>(default(OpenShepContext));

    public OpenShepContext OpenShepContext
    {
        get { return OpenShepContextEzVariableContext.Value; }
        set { OpenShepContextEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ShipsBoardContext> ShipsBoardEzVariableContext = new VariableContext<ShipsBoardContext>(default(ShipsBoardContext));

    public ShipsBoardContext ShipsBoard
    {
        get { return ShipsBoardEzVariableContext.Value; }
        set { ShipsBoardEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ChatContext> ChatEzVariableContext = new VariableContext<ChatContext>(default(ChatContext));

    public ChatContext Chat
    {
        get { return ChatEzVariableContext.Value; }
        set { ChatEzVariableContext.Value = value; }
    }

    public readonly VariableContext<DefLogWindowContext> DefLogWindowEzVariableContext = new VariableContext<DefLogWindowContext>(default(DefLogWindowContext));

    public DefLogWindowContext DefLogWindow
    {
        get { return DefLogWindowEzVariableContext.Value; }
        set { DefLogWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ClanWindowContext> ClanWindowEzVariableContext = new VariableContext<ClanWindowContext>(default(ClanWindowContext));

    public ClanWindowContext ClanWindow
    {
        get { return ClanWindowEzVariableContext.Value; }
        set { ClanWindowEzVariableContext.Value = value; }
    }

    /// <summary>
    /// The wrapper (AttackNotificationEzVariableContext) and the property
    /// (AttackNotificationWindow) have different names, so a search for one will not find the
    /// other.
    /// </summary>
    public readonly VariableContext<AttackNotificationContext> AttackNotificationEzVariableContext = new VariableContext<AttackNotificationContext>(default(AttackNotificationContext));

    public AttackNotificationContext AttackNotificationWindow
    {
        get { return AttackNotificationEzVariableContext.Value; }
        set { AttackNotificationEzVariableContext.Value = value; }
    }




    /// <summary>
    /// Named for building info but typed WindowInfoContext.
    /// </summary>
    public readonly VariableContext<WindowInfoContext> BuildingInfoWindowEzVariableContext = new VariableContext<WindowInfoContext>(default(WindowInfoContext));

    public WindowInfoContext BuildingInfoWindow
    {
        get { return BuildingInfoWindowEzVariableContext.Value; }
        set { BuildingInfoWindowEzVariableContext.Value = value; }
    }

    /// <summary>
    /// Named ShopUnits but typed ShopUnitWindowContext, from the src.Windows.ShopUnits namespace.
    /// </summary>
    public readonly VariableContext<ShopUnitWindowContext> ShopUnitsEzVariableContext = new VariableContext<ShopUnitWindowContext>(default(ShopUnitWindowContext));

    public ShopUnitWindowContext ShopUnits
    {
        get { return ShopUnitsEzVariableContext.Value; }
        set { ShopUnitsEzVariableContext.Value = value; }
    }
    public readonly VariableContext<SettingsWindowContext> SettingsWindowEzVariableContext = new VariableContext<SettingsWindowContext>(default(SettingsWindowContext));

    public SettingsWindowContext SettingsWindow
    {
        get { return SettingsWindowEzVariableContext.Value; }
        set { SettingsWindowEzVariableContext.Value = value; }
    }


    public readonly VariableContext<AttackContext> AttackEzVariableContext = new VariableContext<AttackContext>(default(AttackContext));

    public AttackContext Attack
    {
        get { return AttackEzVariableContext.Value; }
        set { AttackEzVariableContext.Value = value; }
    }

    public readonly VariableContext<WindowChestShopContext> WindowChestShopEzVariableContext = new VariableContext<WindowChestShopContext>(default(WindowChestShopContext));

    public WindowChestShopContext WindowChestShop
    {
        get { return WindowChestShopEzVariableContext.Value; }
        set { WindowChestShopEzVariableContext.Value = value; }
    }

    public readonly VariableContext<AttackPVPContext> AttackPVPEzVariableContext = new VariableContext<AttackPVPContext>(default(AttackPVPContext));

    public AttackPVPContext AttackPVP
    {
        get { return AttackPVPEzVariableContext.Value; }
        set { AttackPVPEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ClanAwardNotificationWindowContext> ClanAwardNotificationWindowEzVariableContext = new VariableContext<ClanAwardNotificationWindowContext>(default(ClanAwardNotificationWindowContext));

    public ClanAwardNotificationWindowContext ClanAwardNotificationWindow
    {
        get { return ClanAwardNotificationWindowEzVariableContext.Value; }
        set { ClanAwardNotificationWindowEzVariableContext.Value = value; }
    }

    /// <summary>
    /// Player and PlayerOfCurrentPlanet are independent slots that can hold different contexts;
    /// HideAllResourceDetails walks both.
    /// </summary>
    public readonly VariableContext<PlayerContext> PlayerEzVariableContext = new VariableContext<PlayerContext>(default(PlayerContext));
    public readonly VariableContext<PlayerContext> PlayerOfCurrentPlanetEzVariableContext = new VariableContext<PlayerContext>(default(PlayerContext));

    public PlayerContext Player
    {
        get { return PlayerEzVariableContext.Value; }
        // Replacing this value does not update the Player that each ResourceContext keeps in its
        // own wrapper.
        set { PlayerEzVariableContext.Value = value; }
    }

    public PlayerContext PlayerOfCurrentPlanet
    {
        get { return PlayerOfCurrentPlanetEzVariableContext.Value; }
        set { PlayerOfCurrentPlanetEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ShopContext> ShopEzVariableContext = new VariableContext<ShopContext>(default(ShopContext));

    public ShopContext Shop
    {
        get { return ShopEzVariableContext.Value; }
        set { ShopEzVariableContext.Value = value; }
    }

    /// <summary>
    /// MissionWin is held in a plain Property rather than a VariableContext, as are ShipInfo,
    /// DebugWindow and EditModeInfoWindow below; access goes through GetValue and SetValue.
    /// </summary>
    readonly Property<MissionWinContext> _privateMissionWinProperty = new Property<MissionWinContext>();
    public Property<MissionWinContext> MissionWinProperty { get { return _privateMissionWinProperty; } }

    public MissionWinContext MissionWin
    {
        get { return MissionWinProperty.GetValue(); }
        set { MissionWinProperty.SetValue(value); }
    }

    public readonly VariableContext<WindowBattleCardsContext> WindowBattleCardsEzVariableContext = new VariableContext<WindowBattleCardsContext>(default(WindowBattleCardsContext));

    public WindowBattleCardsContext WindowBattleCards
    {
        get { return WindowBattleCardsEzVariableContext.Value; }
        set { WindowBattleCardsEzVariableContext.Value = value; }
    }

    public readonly VariableContext<VisitBattleCardsContext> VisitBattleCardsEzVariableContext = new VariableContext<VisitBattleCardsContext>(default(VisitBattleCardsContext));

    public VisitBattleCardsContext VisitBattleCards
    {
        get { return VisitBattleCardsEzVariableContext.Value; }
        set { VisitBattleCardsEzVariableContext.Value = value; }
    }

    /// <summary>
    /// WindowSpaceships and AttackMenu are separate slots of the same AttackMenuContext type, so
    /// assigning one leaves the other unchanged.
    /// </summary>
    public readonly VariableContext<AttackMenuContext> WindowSpaceshipsEzVariableContext = new VariableContext<AttackMenuContext>(default(AttackMenuContext));

    public AttackMenuContext WindowSpaceships
    {
        get { return WindowSpaceshipsEzVariableContext.Value; }
        set { WindowSpaceshipsEzVariableContext.Value = value; }
    }

    public readonly VariableContext<AttackMenuContext> AttackMenuEzVariableContext = new VariableContext<AttackMenuContext>(default(AttackMenuContext));

    public AttackMenuContext AttackMenu
    {
        get { return AttackMenuEzVariableContext.Value; }
        set { AttackMenuEzVariableContext.Value = value; }
    }

    /// <summary>
    /// The constructor subscribes OnChangeMyClan to this wrapper's OnChange, so setting MyClan
    /// refreshes the castle icon.
    /// </summary>
    public readonly VariableContext<ClanContext> MyClanEzVariableContext = new VariableContext<ClanContext>(default(ClanContext));

    public ClanContext MyClan
    {
        get { return MyClanEzVariableContext.Value; }
        set { MyClanEzVariableContext.Value = value; }
    }

    public readonly VariableContext<LeagueContext> MyLeagueEzVariableContext = new VariableContext<LeagueContext>(default(LeagueContext));

    public LeagueContext MyLeague
    {
        get { return MyLeagueEzVariableContext.Value; }
        set { MyLeagueEzVariableContext.Value = value; }
    }


    readonly Property<ShipInfoContext> _privateShipInfoProperty = new Property<ShipInfoContext>();
    public Property<ShipInfoContext> ShipInfoProperty { get { return _privateShipInfoProperty; } }

    public ShipInfoContext ShipInfo
    {
        get { return ShipInfoProperty.GetValue(); }
        set { ShipInfoProperty.SetValue(value); }
    }

    public readonly VariableContext<InputBoxContext> InputBoxEzVariableContext = new VariableContext<InputBoxContext>(default(InputBoxContext));

    public InputBoxContext InputBox
    {
        get { return InputBoxEzVariableContext.Value; }
        set { InputBoxEzVariableContext.Value = value; }
    }

    readonly Property<DebugWindowContext> _privateDebugWindowProperty = new Property<DebugWindowContext>();
    public Property<DebugWindowContext> DebugWindowProperty { get { return _privateDebugWindowProperty; } }

    public DebugWindowContext DebugWindow
    {
        get { return DebugWindowProperty.GetValue(); }
        set { DebugWindowProperty.SetValue(value); }
    }

    readonly Property<EditModInfoWindowContext> _privateEditModeInfoWindowProperty = new Property<EditModInfoWindowContext>();
    public Property<EditModInfoWindowContext> EditModeInfoWindowProperty { get { return _privateEditModeInfoWindowProperty; } }

    public EditModInfoWindowContext EditModeInfoWindow
    {
        get { return EditModeInfoWindowProperty.GetValue(); }
        set { EditModeInfoWindowProperty.SetValue(value); }
    }

    /// <summary>
    /// Edit-mode members mix the spellings EditMode and EditMod across fields, properties and
    /// types; each name must be written exactly as declared.
    /// </summary>
    public readonly VariableContext<EditModUnitsWindowContext> EditModeUnitsWindowEzVariableContext = new VariableContext<EditModUnitsWindowContext>(default(EditModUnitsWindowContext));

    public EditModUnitsWindowContext EditModeUnitsWindow
    {
        get { return EditModeUnitsWindowEzVariableContext.Value; }
        set { EditModeUnitsWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<EditModReplayWindowContext> EditModReplayWindowEzVariableContext = new VariableContext<EditModReplayWindowContext>(default(EditModReplayWindowContext));

    public EditModReplayWindowContext EditModReplayWindow
    {
        get { return EditModReplayWindowEzVariableContext.Value; }
        set { EditModReplayWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<EditModCardsWindowContext> EditModCardsWindowEzVariableContext = new VariableContext<EditModCardsWindowContext>(default(EditModCardsWindowContext));

    public EditModCardsWindowContext EditModCardsWindow
    {
        get { return EditModCardsWindowEzVariableContext.Value; }
        set { EditModCardsWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<EditModeShopContext> EditModeShopEzVariableContext = new VariableContext<EditModeShopContext>(default(EditModeShopContext));

    public EditModeShopContext EditModeShop
    {
        get { return EditModeShopEzVariableContext.Value; }
        set { EditModeShopEzVariableContext.Value = value; }
    }

    public readonly VariableContext<NameInputBoxContext> NameInputBoxEzVariableContext = new VariableContext<NameInputBoxContext>(default(NameInputBoxContext));

    public NameInputBoxContext NameInputBox
    {
        get { return NameInputBoxEzVariableContext.Value; }
        set { NameInputBoxEzVariableContext.Value = value; }
    }

    public readonly VariableContext<ReloginContext> ReloginWindowEzVariableContext = new VariableContext<ReloginContext>(default(ReloginContext));
    public ReloginContext ReloginWindow
    {
        get { return ReloginWindowEzVariableContext.Value; }
        set { ReloginWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<BuyResourceWindowContext> BuyResourceWindowEzVariableContext = new VariableContext<BuyResourceWindowContext>(default(BuyResourceWindowContext));

    public BuyResourceWindowContext BuyResourceWindow
    {
        get { return BuyResourceWindowEzVariableContext.Value; }
        set { BuyResourceWindowEzVariableContext.Value = value; }
    }


    public readonly VariableContext<DialogWindowContext> DialogWindowEzVariableContext = new VariableContext<DialogWindowContext>(default(DialogWindowContext));

    public DialogWindowContext DialogWindow
    {
        get { return DialogWindowEzVariableContext.Value; }
        set { DialogWindowEzVariableContext.Value = value; }
    }

    /// <summary>
    /// The type, field and property all use the spelling DiaologGoogleConnect.
    /// </summary>
    public readonly VariableContext<DiaologGoogleConnectContext> DiaologGoogleConnectEzVariableContext = new VariableContext<DiaologGoogleConnectContext>(default(DiaologGoogleConnectContext));

    public DiaologGoogleConnectContext DiaologGoogleConnect
    {
        get { return DiaologGoogleConnectEzVariableContext.Value; }
        set { DiaologGoogleConnectEzVariableContext.Value = value; }
    }

    /// <summary>
    /// This slot uses three spellings: the field prefix EditModHubWindow, the property
    /// EditModeHubWindow and the type EditModeHubContext.
    /// </summary>
    public readonly VariableContext<EditModeHubContext> EditModHubWindowEzVariableContext = new VariableContext<EditModeHubContext>(default(EditModeHubContext));

    public EditModeHubContext EditModeHubWindow
    {
        get { return EditModHubWindowEzVariableContext.Value; }
        set { EditModHubWindowEzVariableContext.Value = value; }
    }

    public readonly VariableContext<WindowInfoCardContext> WindowInfoCardEzVariableContext = new VariableContext<WindowInfoCardContext>(default(WindowInfoCardContext));

    public WindowInfoCardContext WindowInfoCard
    {
        get { return WindowInfoCardEzVariableContext.Value; }
        set { WindowInfoCardEzVariableContext.Value = value; }
    }


    public readonly VariableContext<WindowPvpBetContext> WindowPvpBetEzVariableContext = new VariableContext<WindowPvpBetContext>(default(WindowPvpBetContext));

    public WindowPvpBetContext WindowPvpBet
    {
        get { return WindowPvpBetEzVariableContext.Value; }
        set { WindowPvpBetEzVariableContext.Value = value; }
    }

    /// <summary>
    /// Hides the player's details first, then those of the current planet's player, then unblocks
    /// the GUI. Both player slots must be set, because the helper reads their members without null
    /// checks.
    /// </summary>
    public void HideAllResourceDetails()
    {
        this.HideAllResourceOfPlayerContext(this.Player);
        this.HideAllResourceOfPlayerContext(this.PlayerOfCurrentPlanet);
        mmController.SetBlockGui(false, false);
    }

    /// <summary>
    /// Clears every resource info panel, the gold resource panel and the experience and rating
    /// hints of one player, playing one tap sound if any of them was showing. The flag is local, so
    /// the two calls from HideAllResourceDetails can play two sounds.
    /// </summary>
    private void HideAllResourceOfPlayerContext(PlayerContext player)
    {
        bool soundPlayed = false;
        foreach (ResourceContext resourceContext in player.Resources.Items)
        {
            // Visibility is checked before the flag is cleared; once the sound has played, later
            // visible entries stay silent.
            if (resourceContext.IsInfoVisible && !soundPlayed)
            {
                mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1, true);
                soundPlayed = true;
            }
            resourceContext.IsInfoVisible = false;
        }
        // The gold resource is reached through CurrentGoldResource and checked on its own, outside
        // the loop over Resources.Items.
        if (player.CurrentGoldResource.IsInfoVisible)
        {
            player.CurrentGoldResource.IsInfoVisible = false;
            if (!soundPlayed)
            {
                mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1, true);
                soundPlayed = true;
            }
        }
        // The hints here only decide whether the sound plays; both are cleared after the checks
        // whatever their state.
        if (player.ExperienceHintVisible && !soundPlayed)
        {
            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1, true);
            soundPlayed = true;
        }
        if (player.RatingHintVisible && !soundPlayed)
        {
            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1, true);
            soundPlayed = true;
        }
        player.ExperienceHintVisible = false;
        player.RatingHintVisible = false;
    }
}

/*
 * Binding context for a window that starts a duel or one of two gold wagers. The click handlers
 * pass a battle type to OnClick, which checks the tutorial and attack mode, may show an info
 * dialog first, and then calls StartPvpAction. DUEL and VS_BOT go through LoadPvpPlanet after the
 * session key is restored; other types run StartPvpBetAction. Init colours the wager labels by
 * whether stored resources cover each stake.
 */
using ru.albevex.orbix.external.models;

public class WindowPvpBetContext : EZData.Context
{

    [IoC.Inject]
    public ru.albevex.orbix.attack.IAttackManager AttackManager { get; set; }

    MainMenuController mmController
    {
        get
        {
            return MainMenuController.Instance;
        }
    }

    public ru.albevex.orbix.network.Soket.BattleType PvpType;

    [IoC.Inject]
    public src.Interfaces.ISectorUIManager SectorUIManager { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.tutorial.ITutorialController TutorialController { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.world.managers.IGameManager GameManager { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.attack.IManaGeneratorManager ManaGeneratorManager { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.network.IConnection mainConnection { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.world.managers.IShipsManager ShipsManager { protected get; set; }

    [IoC.Inject]
    public ISpawnUnitManager SpawnUnitManager { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.world.managers.UserProfileManager UserProfileManager { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.world.managers.ICheckBuyManager CheckBuyManager { protected get; set; }

    [IoC.Inject]
    public IResourceHelper ResourceHelper { protected get; set; }


    [IoC.Inject]
    public ru.albevex.orbix.world.actions.IActionManager ActionManager { protected get; set; }

    private readonly EZData.Property<UnityEngine.Color> _privateBetColorProperty = new EZData.Property<UnityEngine.Color>();

    public EZData.Property<UnityEngine.Color> BetColorProperty
    {
        get
        {
            return this._privateBetColorProperty;
        }
    }

    public UnityEngine.Color BetColor
    {
        get
        {
            return this.BetColorProperty.GetValue();
        }
        set
        {
            this.BetColorProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<UnityEngine.Color> _privateBetBigColorProperty = new EZData.Property<UnityEngine.Color>();

    public EZData.Property<UnityEngine.Color> BetBigColorProperty
    {
        get
        {
            return this._privateBetBigColorProperty;
        }
    }

    public UnityEngine.Color BetBigColor
    {
        get
        {
            return this.BetBigColorProperty.GetValue();
        }
        set
        {
            this.BetBigColorProperty.SetValue(value);
        }
    }

    public virtual void OnClick(ru.albevex.orbix.network.Soket.BattleType pvpType)
    {
        // During an active tutorial whose current step forbids attacks, only a red message is
        // shown and PvpType stays unchanged.
        if (TutorialController.IsActive && !TutorialController.GetCurrentState().IsAvailableAttack())
        {
            MainMenuController.Instance.ShowMessageRed(Localization.Get("TutorialAtaclNotAvailible", true));
            return;
        }
        // Set before the attack-mode check, so it records the last requested type even when
        // nothing starts.
        PvpType = pvpType;
        if (mmController.AttackManager.CanLoadAttackMode())
        {
            // The int overload excludes its upper bound, so rnd is 1 to 99 and rnd < 50 holds for
            // 49 of 99 values. Only then, and only when every ship is waiting for a flight, does
            // StartPvpAction run from the dialog's callback; otherwise it runs at once.
            var rnd = UnityEngine.Random.Range(1,100);
            if (rnd < 50 && ShipsManager.IsAllShipsWaitingForAFlight())
            {
                    mmController.ShowInfoDialog2(string.Empty, "InBattleInfoWinTitle", () =>
                        {
                            StartPvpAction(pvpType);
                        }
                    );
              
            }
            else
            {
                StartPvpAction(pvpType);
            }
        }
    }

    public void StartPvpAction(ru.albevex.orbix.network.Soket.BattleType pvpType)
    {
        // Every other battle type, including both wagers, goes to StartPvpBetAction through the
        // action manager.
        if (pvpType == ru.albevex.orbix.network.Soket.BattleType.DUEL ||
            pvpType == ru.albevex.orbix.network.Soket.BattleType.VS_BOT)
        {
            LoadPvpPlanet(pvpType);
        }
        else
        {
            ActionManager.RunAction<ru.albevex.orbix.world.actions.StartPvpBetAction>();
        }
    }

    public void LoadPvpPlanet(ru.albevex.orbix.network.Soket.BattleType pvpType)
    {
        // The spawn counter is reset at once. The PvP flag and StartPvP wait for
        // RestoreSessinKey's callback, so they run only when that call reports back.
        SpawnUnitManager.FixedUpdateCount = 0;
        mainConnection.RestoreSessinKey((cmd) =>
        {
            AttackManager.IsPVP = true;
            GameManager.StartPvP(pvpType);
        });
    }

    protected void LoadMission(ru.albevex.orbix.network.Soket.BattleType pvpType)
    {
        mainConnection.RestoreSessinKey((cmd) =>
        {
            AttackManager.IsPVP = false;
            ManaGeneratorManager.Init();
            // Mana is initialized before the request; AttackPVP is initialized only when
            // RequestBattlePVP returns true.
            if (GameManager.RequestBattlePVP())
            {
                AttackManager.IsMissions = false;
                RootModel.instance.rootContext.AttackPVP.Init();
            }
        });
    }


    public void Init()
    {
        // 100 + " Gold" builds "100 Gold", which is parsed and compared with the stored resources
        // by ResourceMap's >= operator: white when it holds, red otherwise. The colours change
        // only when Init runs again.
        if (this.UserProfileManager.GetStored() >= ru.albevex.orbix.world.common.ResourceMap.StringToResourceMap(100 + " Gold"))
            this.BetColor = UnityEngine.Color.white;
        else
            this.BetColor = GUIConfig.RED;

        if (this.UserProfileManager.GetStored() >= ru.albevex.orbix.world.common.ResourceMap.StringToResourceMap(1000 + " Gold"))
            this.BetBigColor = UnityEngine.Color.white;
        else
            this.BetBigColor = GUIConfig.RED;
    }

    public void OnClickDuel()
    {
        OnClick(ru.albevex.orbix.network.Soket.BattleType.DUEL);
    }

    public void OnClickBet()
    {
        OnClick(ru.albevex.orbix.network.Soket.BattleType.WAGER_GOLD_100);
    }

    public void OnClickBigBet()
    {
        OnClick(ru.albevex.orbix.network.Soket.BattleType.WAGER_GOLD_1000);
    }
}

/*
 * Starts a battle from a button. OnClick checks the tutorial and the controller's attack gate,
 * then for PvP may show an info dialog before calling LoadRandomPlanet. LoadRandomPlanet restores
 * the network session key, and only inside that callback sets the attack flags. The callback then
 * either calls RequestBattlePVP or starts a duel. IsPvp, set per button, picks the branch in both
 * methods, and dependencies are injected in Start.
 */
using ru.albevex.orbix.attack;
using UnityEngine;
using IoC;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using Albevex.Iding;
using ru.albevex.orbix.unils.extensions;

public class AttackRandomPlanetButtonInformer : MonoBehaviour
{
    public bool IsPvp;

    [Inject]
    public IAttackManager AttackManager { get; set; }

    MainMenuController mMController { get { return MainMenuController.Instance; } }

    [Inject]
    public ITutorialController TutorialController { protected get; set; }

    [Inject]
    public IGameManager GameManager { protected get; set; }

    [Inject]
    public IManaGeneratorManager ManaGeneratorManager { protected get; set; }

    [Inject]
	public IConnection mainConnection { protected get; set; }

    [Inject]
    public IShipsManager ShipsManager { protected get; set; }

    [Inject]
    public ISpawnUnitManager SpawnUnitManager { protected get; set; }

    void Start()
    {
        MonoInjection.Inject(this);
    }

    public virtual void OnClick()
    {
        // While the tutorial is running, attacking is blocked unless its current state allows it;
        // this message is localized.
        if (TutorialController.IsActive && !TutorialController.GetCurrentState().IsAvailableAttack())
        {
            MainMenuController.Instance.ShowMessageRed(Localization.Get("TutorialAtaclNotAvailible"));
            return;
        }
        if (mMController.AttackManager.CanLoadAttackMode())
        {
            if (!IsPvp)
            {
                // With IsPvp off, the click only shows this fixed red message and loads nothing.
                MainMenuController.Instance.ShowMessageRed("Ваш таунхол ещё не достаточного уровня");
            }
            else if (IsPvp)
            {
                // The int overload of Range excludes its upper bound, giving 1..99, and values
                // 1..49 pass the test. The dialog therefore appears on about half the clicks, and
                // only when all ships are waiting. Otherwise the planet loads at once; with the
                // dialog, it loads from the dialog's callback.
                int probability = UnityEngine.Random.Range(1, 100);
                if (probability < 50 && ShipsManager.IsAllShipsWaitingForAFlight())
                {
                    MainMenuController.Instance.ShowInfoDialog2(string.Empty,
                    "InBattleInfoWinTitle",
                    () => { LoadRandomPlanet(); });
                }
                else
                {
                    LoadRandomPlanet();
                }
            }
        }
    }

	protected void LoadRandomPlanet()
	{
		// запрашиваем рандомный планет.		
	    SpawnUnitManager.FixedUpdateCount = 0;
		// The spawn counter is reset before the session request, but every attack flag is set
		// inside the callback, so the flags change only once the callback runs.
		mainConnection.RestoreSessinKey (delegate(Albevex.Serialization.BasicCommand cmd) {
            if (!IsPvp)
            {
                AttackManager.IsPVP = false;
                ManaGeneratorManager.Init();
                // The battle context is set up only when the request reports success. On false,
                // IsPVP is already false and mana has already been initialized.
                if (GameManager.RequestBattlePVP())
                {
                    AttackManager.IsMissions = false;
                    RootModel.instance.rootContext.AttackPVP.Init();
                }
            }
            else
            {
                AttackManager.IsPVP = true;
                GameManager.StartPvP(BattleType.DUEL);
            }

		});
	}

    /// <summary>
    /// Returns true when it has taken over the load. This happens in the pre-battle state with the
    /// shield showing: the shield dialog is shown with LoadRandomPlanet as its action, and the
    /// caller should not load on its own.
    /// </summary>
    protected bool ShowShieldDialog()
    {
        if (mMController.GameManager.GetCurrentState() == State.Predbattle &&
            mMController.Profiles.UserPlanet.ShieldController.IsViewShield)
        {
            mMController.ShowShieldDialog(LoadRandomPlanet);
            return true;
        }
        return false;
    }
}

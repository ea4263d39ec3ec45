/*
 * Builds the attack menu's bound state and routes its button. Init must run first. It prepares the
 * battle deck, shares the root context's ships board, and fills the training counters and hint
 * from the bot manager. OnClick then reads IsTraining to choose between opening the bet window and
 * starting a bot battle directly.
 */
using System;
using EZData;
using IoC;
using ru.albevex.orbix;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.utils;
using UnityEngine;

public class AttackMenuContext : Context
{
    [Inject]
    public IBattleDeckManager BattleDeckManager { private get; set; }

    [Inject]
    public IPvpBotManager PvpBotManager { protected get; set; }

    [Inject]
    public ITutorialController TutorialController { protected get; set; }

    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    /// <summary>
    /// Wraps the ships board in an EZData variable context so bindings follow it when ShipsBoard is
    /// reassigned in Init.
    /// </summary>
    public readonly VariableContext<ShipsBoardContext> ShipsBoardEzVariableContext = new VariableContext<ShipsBoardContext>(null);

    public ShipsBoardContext ShipsBoard
    {
        get { return ShipsBoardEzVariableContext.Value; }
        set { ShipsBoardEzVariableContext.Value = value; }
    }

    private readonly Property<bool> _privateIsTrainingProperty = new Property<bool>();
    public Property<bool> IsTrainingProperty
    {
        get { return _privateIsTrainingProperty; }
    }

    public bool IsTraining
    {
        get { return IsTrainingProperty.GetValue(); }
        set { IsTrainingProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCountAvailableTrainingProperty = new Property<string>();
    public Property<string> CountAvailableTrainingProperty
    {
        get { return _privateCountAvailableTrainingProperty; }
    }

    public string CountAvailableTraining
    {
        get { return CountAvailableTrainingProperty.GetValue(); }
        set { CountAvailableTrainingProperty.SetValue(value); }
    }

    private readonly Property<float> _privateCountAvailableTrainingPcntProperty = new Property<float>();
    public Property<float> CountAvailableTrainingPcntProperty
    {
        get { return _privateCountAvailableTrainingPcntProperty; }
    }

    public float CountAvailableTrainingPcnt
    {
        get { return CountAvailableTrainingPcntProperty.GetValue(); }
        set { CountAvailableTrainingPcntProperty.SetValue(value); }
    }

    private readonly Property<string> _privateHintTextProperty = new Property<string>();
    public Property<string> HintTextProperty
    {
        get { return _privateHintTextProperty; }
    }

    public string HintText
    {
        get { return HintTextProperty.GetValue(); }
        set { HintTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Call before OnClick, since OnClick relies on IsTraining being set here.
    /// </summary>
    public void Init()
    {
        BattleDeckManager.SetDeckItems();
        // The root board is initialised first and then assigned, so this context shares the root's
        // instance rather than holding a copy.
        this.GetRootContext().ShipsBoard.Init();
        this.ShipsBoard = this.GetRootContext().ShipsBoard;

        var countAvailableTraining = this.PvpBotManager.CountAvailableTraining();
        var maxCountTraining = 2;

        // Training mode holds only while the bot manager still reports at least one available
        // training battle.
        this.IsTraining = countAvailableTraining > 0;
        if(!this.IsTraining)
        {
            // Unity's integer Random.Range excludes the upper bound, so this picks a hint suffix
            // from 1 to 9.
            var randHint = UnityEngine.Random.Range(1, 10);
            this.HintText = Localization.Get("AttakMenuHint" + randHint, true);
        }
        // Shows used trainings, not remaining ones. For example, 2 available gives "0 / 2" and 1
        // available gives "1 / 2".
        this.CountAvailableTraining = (maxCountTraining - countAvailableTraining) + " / " + maxCountTraining;

        // Both operands are cast to float so the division is not truncated. With 1 available this
        // gives 1/2 = 0.5, where integer division would give 0.
        this.CountAvailableTrainingPcnt = (float)(maxCountTraining - countAvailableTraining) / (float)maxCountTraining;
    }

    public void OnClick()
    {
        // Outside training, the bet window is opened for the player. During training, a VS_BOT
        // battle starts straight away without it.
        if(!this.IsTraining)
        {
            mmController.ChangeState(MainMenuState.WindowPvpBet, true, false);
            this.GetRootContext().WindowPvpBet.Init();
        }
        else
        {
            this.GetRootContext().WindowPvpBet.StartPvpAction(BattleType.VS_BOT);
        }
    }
}

/*
 * Holds the ship shown in the ship info window and the values that window binds to.
 * ShipContext.OnClick calls Init with a ship before switching to the window; StartFlight and
 * BoostFlight then act on that ship's slot through the ships manager and stop its local countdown
 * when a boost succeeds.
 */
using EZData;
using IoC;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.managers;


public class ShipInfoContext : Context
{
    [Inject]
    public IShipsManager ShipsManager { private get; set; }
    [Inject]
    public ITutorialController TutorialController { private get; set; }

    public readonly EZData.VariableContext<ShipContext> CurrentShipEzVariableContext = new EZData.VariableContext<ShipContext>(default(ShipContext));
    public ShipContext CurrentShip
    {
        get { return CurrentShipEzVariableContext.Value; }
        set { CurrentShipEzVariableContext.Value = value; }
    }

    private readonly EZData.Property<bool> _privateIsFlyOtherShipProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsFlyOtherShipProperty
    {
        get { return _privateIsFlyOtherShipProperty; }
    }

    public bool IsFlyOtherShip
    {
        get { return IsFlyOtherShipProperty.GetValue(); }
        set { IsFlyOtherShipProperty.SetValue(value); }
    }

    private readonly EZData.Property<int> _privateShipViewIdProperty = new EZData.Property<int>();
    public EZData.Property<int> ShipViewIdProperty
    {
        get { return _privateShipViewIdProperty; }
    }

    public int ShipViewId
    {
        get { return ShipViewIdProperty.GetValue(); }
        set { ShipViewIdProperty.SetValue(value); }
    }

    private readonly EZData.Property<int> _privateLvlProperty = new EZData.Property<int>();
    public EZData.Property<int> LvlProperty
    {
        get { return _privateLvlProperty; }
    }

    public int Lvl
    {
        get { return LvlProperty.GetValue(); }
        set { LvlProperty.SetValue(value); }
    }

    /// <summary>
    /// View id and level are copied at call time, so later changes on the ship don't reach them.
    /// IsFlyOtherShip is true when some ship is flying and the shown ship is not in flying status.
    /// </summary>
    public void Init(ShipContext currentShip)
    {
        CurrentShip = currentShip;

        ShipViewId = currentShip.ShipViewId;
        Lvl = currentShip.Lvl;

        IsFlyOtherShip = ShipsManager.IsFlyShip() && (CurrentShip.Status != (int)ShipsBoard.shipStatus.fly);
    }

    //обработчик нажатия на кнопку взлета
    public void StartFlight()
    {
        ShipsManager.StartFlight(CurrentShip.slotId);

        // In the tutorial the window stays open and an immediate boost is attempted; outside it
        // the menu steps back.
        if (TutorialController.IsActive)
        {
            if (ShipsManager.TryBoostOpen(CurrentShip.slotId))
            {
                CurrentShip.StopCooldown();
            }
        }
        else
        {
            MainMenuController.Instance.Back();
        }
    }

    //обработчик нажатия на кнопку ускорения взлета
    public void BoostFlight()
    {
        // Stops the local countdown only when the boost succeeds, so its tick and end callbacks no
        // longer fire.
        if (ShipsManager.TryBoostOpen(CurrentShip.slotId))
        {
            CurrentShip.StopCooldown();
        }
    }
}

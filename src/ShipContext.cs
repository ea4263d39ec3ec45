/*
 * Represents one ship slot on the ships board: bound text, colour, progress and price values plus
 * a countdown driven by the injected cooldown manager. ShipsBoardContext creates and injects it,
 * fills TimeLeft, TimeFull, slotId and Status, and calls StartCooldown for a flying ship. OnTick
 * then refreshes the remaining-time text, progress bar and instant-delivery price, and OnEnd marks
 * the slot ready and rebuilds the board. OnInject subscribes StopCooldown to the planet-loaded
 * event so a running countdown is dropped when a planet loads, and the finalizer removes both.
 * OnClick either collects a ready ship or opens the ship info window.
 */
using EZData;
using IoC;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class ShipContext : Context , IInitialize
    {

        [Inject]
        public ICooldownManager CooldownManager { private get; set; }
        [Inject]
        public IShipsManager ShipsManager { private get; set; }
        [Inject]
        public IGameManager GameManager { private get; set; }
        [Inject]
        public IResourceHelper ResourceHelper
        {
            protected get;
            set;
        }
        [Inject]
        public ITutorialController TutorialController
        {
            protected get;
            set;
        }

        /// <summary>
        /// Handle of the running countdown, null when none runs; StopCooldown clears it and
        /// IsRunCooldown checks it.
        /// </summary>
        private ICooldownItem cooldownItem = null;

        //таймер
        public int TimeLeft;
        //таймер
        public int TimeFull;
        //id слота
        public int slotId;

        /// <summary>
        /// Fraction of the flight already elapsed, written by OnTick.
        /// </summary>
        private readonly EZData.Property<float> _privateTimeProgressBarProperty = new EZData.Property<float>();
        public EZData.Property<float> TimeProgressBarProperty
        {
            get { return _privateTimeProgressBarProperty; }
        }

        public float TimeProgressBar
        {
            get { return TimeProgressBarProperty.GetValue(); }
            set { TimeProgressBarProperty.SetValue(value); }
        }

        private readonly EZData.Property<int> _privateStatusProperty = new EZData.Property<int>();
        public EZData.Property<int> StatusProperty
        {
            get { return _privateStatusProperty; }
        }
        //статус
        public int Status//0 - выбери корабль, 1 - летит, 2 - ожидает вылета, 3 - готово к открытию, 4 - пусто
        {
            get { return StatusProperty.GetValue(); }
            set { StatusProperty.SetValue(value); }
        }

        /// <summary>
        /// Set by ShipsBoardContext from the ship's status.
        /// </summary>
        private readonly EZData.Property<Color> _privateColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ColorProperty
        {
            get { return _privateColorProperty; }
        }

        public Color Color
        {
            get { return ColorProperty.GetValue(); }
            set { ColorProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateFullTimeProperty = new EZData.Property<string>();
        public EZData.Property<string> FullTimeProperty
        {
            get { return _privateFullTimeProperty; }
        }

        public string FullTime
        {
            get { return FullTimeProperty.GetValue(); }
            set { FullTimeProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateIsWaitForFlyProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsWaitForFlyProperty
        {
            get { return _privateIsWaitForFlyProperty; }
        }

        public bool IsWaitForFly
        {
            get { return IsWaitForFlyProperty.GetValue(); }
            set { IsWaitForFlyProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateTimeLeftStrProperty = new EZData.Property<string>();
        public EZData.Property<string> TimeLeftStrProperty
        {
            get { return _privateTimeLeftStrProperty; }
        }

        public string TimeLeftStr
        {
            get { return TimeLeftStrProperty.GetValue(); }
            set { TimeLeftStrProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateLblInfProperty = new EZData.Property<string>();
        public EZData.Property<string> LblInfProperty
        {
            get { return _privateLblInfProperty; }
        }

        public string LblInf
        {
            get { return LblInfProperty.GetValue(); }
            set { LblInfProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
        public EZData.Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateDescProperty = new EZData.Property<string>();
        public EZData.Property<string> DescProperty
        {
            get { return _privateDescProperty; }
        }

        public string Desc
        {
            get { return DescProperty.GetValue(); }
            set { DescProperty.SetValue(value); }
        }

        /// <summary>
        /// Gem price to finish now, derived from remaining time by ResourceHelper; OnTick keeps it
        /// current while the countdown runs.
        /// </summary>
        private readonly EZData.Property<int> _privateDeliverNowPriceProperty = new EZData.Property<int>();
        public EZData.Property<int> DeliverNowPriceProperty
        {
            get { return _privateDeliverNowPriceProperty; }
        }

        public int DeliverNowPrice
        {
            get { return DeliverNowPriceProperty.GetValue(); }
            set { DeliverNowPriceProperty.SetValue(value); }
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
        /// Set once in StartCooldown, not on each tick.
        /// </summary>
        private readonly EZData.Property<bool> _privateCanEndForFreeProperty = new EZData.Property<bool>();
        public EZData.Property<bool> CanEndForFreeProperty
        {
            get { return _privateCanEndForFreeProperty; }
        }

        public bool CanEndForFree
        {
            get { return CanEndForFreeProperty.GetValue(); }
            set { CanEndForFreeProperty.SetValue(value); }
        }

        /// <summary>
        /// Releases the countdown and the event subscription if the object is collected; the null
        /// check covers an instance that was never injected.
        /// </summary>
        ~ShipContext()
        {
            StopCooldown();

            if (GameManager != null)
            {
                GameManager.OnBeforePlanetLoaded -= StopCooldown;
            }
        }

        /// <summary>
        /// Runs after injection, so GameManager must already be set; each call adds another
        /// subscription.
        /// </summary>
        public void OnInject()
        {
            GameManager.OnBeforePlanetLoaded += StopCooldown;
        }

        public bool IsRunCooldown()
        {
            // True only when Status is 1 and a countdown handle exists; ShipsBoardContext uses
            // this to avoid starting a second countdown for the same entry.
            return Status == 1 && cooldownItem != null;
        }

        public void StartCooldown()
        {
            // Registers a countdown of TimeLeft with OnTick and OnEnd as callbacks; TimeLeft must
            // be set before this call.
            cooldownItem = CooldownManager.AddCooldown(TimeLeft, OnTick, OnEnd);
            // Ticks once at once so the labels are filled without waiting for the first interval.
            OnTick();
            // TimeLeft below 180 gives true: 179 gives true, 180 gives false.
            CanEndForFree = TimeLeft < 180;
        }

        private void OnTick()
        {
            // Remaining time comes from the countdown item, not from TimeLeft, which keeps its
            // start value. Progress is 1 - remaining / TimeFull: with TimeFull 600 and 150
            // remaining, 1 - 0.25 = 0.75. A TimeFull of 0 gives infinity or NaN in float
            // arithmetic rather than an exception.
            float timeleft = cooldownItem.Duration - cooldownItem.ElapsedTime;
            // The cast truncates, so 59.9 remaining is shown as 59.
            TimeLeftStr = AlbevexHelper.GetTime((int)timeleft);
            TimeProgressBar = 1 - (timeleft / TimeFull);
            DeliverNowPrice = this.ResourceHelper.GetTimeGemPrice(timeleft);
        }

        private void OnEnd()
        {
            // Marks the slot ready, then rebuilds the board and its notification counters so the
            // new state is shown.
            ShipsManager.SetReadyForOpening(slotId);
            this.GetRootContext().ShipsBoard.Init();
            this.GetRootContext().ShipsBoard.InitNotification();
            // If the ship info window is open when the flight ends, it is closed by stepping back.
            if (MainMenuController.Instance.CurrentState == MainMenuState.WindowSpaceshipInfo)
            {
                 MainMenuController.Instance.Back();
            }
            
        }

        public void StopCooldown()
        {
            // Does nothing when no countdown runs or the manager is not injected; otherwise
            // removes the countdown and clears the handle so IsRunCooldown turns false.
            if (cooldownItem != null && CooldownManager != null)
            {
                CooldownManager.RemoveCooldown(cooldownItem);
                cooldownItem = null;
            }
        }

        //обработчик клика на кнопках кораблей
        public void OnClick()
        {
            if (Status == 4)//корабль пустой
            {
                return;
            }
            if (Status == 3)//корабль готов к открытию
            {
                // Collects the ready slot and rebuilds the board so the slot's new state and
                // counters appear.
                ShipsManager.Collect(slotId);
                this.GetRootContext().ShipsBoard.Init();
                this.GetRootContext().ShipsBoard.InitNotification();
            }
            else
            {
                //выделить корабль, который летает
                ShipContext shipContext = this.GetRootContext().ShipsBoard.GetShipByStatus((int)ShipsBoard.shipStatus.fly);
                // When any ship is flying, the info window shows that flying ship instead of the
                // clicked one; only with no ship in flight does it show this one.
                if (shipContext != null)
                {
                    this.GetRootContext().ShipInfo.Init(shipContext);
                }
                else
                {
                    this.GetRootContext().ShipInfo.Init(this);
                }

                // The menu switches after the info context is filled, so the window opens with
                // current data.
                MainMenuController.Instance.ChangeState(MainMenuState.WindowSpaceshipInfo);

                // The tutorial step is told the window opened only when a tutorial runs and has a
                // current state.
                if (TutorialController != null && TutorialController.IsActive)
                {
                    if (TutorialController.GetCurrentState() != null)
                    {
                        TutorialController.GetCurrentState().OnOpenShipInfo();
                    }
                }

                this.GetRootContext().ShipsBoard.InitNotification();
            }
        }
    }

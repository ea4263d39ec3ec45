/*
 * Builds and refreshes the ShipContext entries shown on the ships board from the ship records
 * returned by the ships manager, and computes the notification values: whether all ships wait to
 * fly and how many items are ready to collect. Init reuses existing entries by index, creating and
 * injecting new ones only when the list is shorter, then sets status, texts, colour and price on
 * each and starts countdowns for flying ships. CalcArrivedShipCount counts ready ships and adds
 * one when the profile has exactly 10 stars and the star chest timer has run out. ShipContext
 * calls Init and InitNotification again after a collection or a finished flight.
 */
using EZData;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class ShipsBoardContext : Context
{
    [Inject]
    public IShipsManager ShipsManager { private get; set; }
    [Inject]
    public INdataContextFactory NdataContextFactory
    {
        protected get;
        set;
    }
    [Inject]
    public IGameDataManager GameDataManager
    {
        private get;
        set;
    }
    [Inject]
    public IGameManager GameManager
    {
        private get;
        set;
    }
    [Inject]
    public IoC.IContainer Container { private get; set; }

    [Inject]
    public IResourceHelper ResourceHelper
    {
        protected get;
        set;
    }
    [Inject]
    public ru.albevex.orbix.world.model.IProfiles Profiles
    {
        protected get;
        set;
    }

    /// <summary>
    /// Entry i mirrors the i-th record from GetShips; entries are never removed, so if fewer
    /// records come back the extra entries keep their old values.
    /// </summary>
    private readonly EZData.Collection<ShipContext> _privateItems = new EZData.Collection<ShipContext>();
    public EZData.Collection<ShipContext> Items
    {
        get { return _privateItems; }
    }

    private readonly EZData.Property<int> _privateArrivedShipCountProperty = new EZData.Property<int>();
    public EZData.Property<int> ArrivedShipCountProperty
    {
        get { return _privateArrivedShipCountProperty; }
    }

    public int ArrivedShipCount
    {
        get { return ArrivedShipCountProperty.GetValue(); }
        set { ArrivedShipCountProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateShowSendShipNotificationProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ShowSendShipNotificationProperty
    {
        get { return _privateShowSendShipNotificationProperty; }
    }

    public bool ShowSendShipNotification
    {
        get { return ShowSendShipNotificationProperty.GetValue(); }
        set { ShowSendShipNotificationProperty.SetValue(value); }
    }

    /// <summary>
    /// Set to true by Init for each processed ship; nothing in this class resets it.
    /// </summary>
    public bool IsChange = false;


    /// <summary>
    /// Star count and chest timer values copied from the current profile for CalcArrivedShipCount.
    /// </summary>
    public int starCount = 0;
    public int starsToChestLastTime;
    public int starShipType;
    public int starsToChestNextTime;

    public void InitNotification()
    {
        ShowSendShipNotification = ShipsManager.IsAllShipsWaitingForAFlight();
        CalcArrivedShipCount();
    }

    public void Init()
    {
        // Loaded before InitNotification so the arrived count uses current profile values.
        starsToChestLastTime = Profiles.CurrentProfile.StarsToChestLastTime;
        starsToChestNextTime = Profiles.CurrentProfile.StarsToChestCoolDownInHours;
        starShipType = (int)ShipsBoard.shipTypes.Other;

        InitNotification();

        var sl = ShipsManager.GetShips();//получаем заново информацию о кораблях

        for (int i = 0; i < sl.Count; i++)
        {
            var ship = sl[i];

            // Stays 0 when no flag matches. Flags are checked in the order empty, waiting, ready,
            // flying, so a record with several flags takes the first match.
            int status = 0;
            if (ship.isEmpty)
            {
                status = (int)ShipsBoard.shipStatus.empty;
            }
            else if (ship.waitingForFly)
            {
                status = (int)ShipsBoard.shipStatus.notFly;
            }
            else if (ship.readyForOpening)
            {
                status = (int)ShipsBoard.shipStatus.readyFly;
            }
            else if (ship.fly)
            {
                status = (int)ShipsBoard.shipStatus.fly;
            }

            Color col = ship.isEmpty ? GUIConfig.GRAY : GUIConfig.NORMAL;
            string time = AlbevexHelper.GetTime(ship.fullTime);
            // Remaining time is measured against the game's current time.
            int left = ship.GetTimeLeft(GameManager.GetCurrentTime());
            int slotId = ship.slotId;

            ShipContext shipContext = null;
            // Reuses the entry at index i when one exists; otherwise creates a new ShipContext,
            // injects it through the container and appends it.
            if (i >= Items.Count || Items.Count == 0)
            {
                shipContext = new ShipContext();
                Container.Inject<ShipContext>(shipContext);
                Items.Add(shipContext);
            }
            else
            {
                shipContext = Items.GetItem(i);
            }

            shipContext.Status = status;
            // Every entry gets the same value: whether any ship is flying.
            shipContext.IsWaitForFly = ShipsManager.IsFlyShip();

            // Looked up for every record, empty slots included, so their typeId must resolve in
            // the game data.
            ChestTypeData ctd = GameDataManager.GetSpaceship(ship.typeId);                
            shipContext.ShipViewId = ctd.viewId;         
            shipContext.Lvl = ship.lvl;            
            shipContext.FullTime = time;

            shipContext.TimeLeft = left;
            shipContext.TimeFull = ship.fullTime;
            shipContext.slotId = slotId;

            string str_name = "";
            if (!ship.isEmpty)
            {
                str_name = Localization.Get(GameDataManager.GetSpaceship(ship.typeId).nameKey);
                shipContext.Name = str_name;
                // The duration is fullTime / 60 in integer division, e.g. 3599 gives 59.
                shipContext.Desc = string.Format(Localization.Get("ShipState2Desc"), shipContext.Name, ship.fullTime / 60);

                // A flying ship is priced from remaining time, a waiting ship from its full flight
                // time; other states keep the previous price.
                if (ship.fly)
                {
                    shipContext.DeliverNowPrice = this.ResourceHelper.GetTimeGemPrice(left);
                }
                if (ship.waitingForFly)
                {
                    shipContext.DeliverNowPrice = this.ResourceHelper.GetTimeGemPrice(ship.fullTime);
                }
            }

            {
                // Status 0 keeps white; each listed status overrides it.
                col = new Color(1f, 1f, 1f);
                switch (shipContext.Status)
                {
                    case (int)ShipsBoard.shipStatus.fly:
                        col = new Color(1f, 0.8509804f, 0.5058824f); //ffd981 
                        shipContext.LblInf = string.Format(Localization.Get("ShipState1Desc"), shipContext.Name);
                        break;
                    case (int)ShipsBoard.shipStatus.notFly:
                        col = new Color(1f, 0.8509804f, 0.5058824f); //ffd981
                        if (shipContext.IsWaitForFly)
                        {
                            shipContext.LblInf = Localization.Get("ShipState2WaitForFlyDesc");
                        }
                        else
                        {
                            shipContext.LblInf = string.Format(Localization.Get("ShipState2Desc"), shipContext.Name, shipContext.FullTime);
                        }
                        break;
                    case (int)ShipsBoard.shipStatus.readyFly:
                        col = new Color(0.5647059f, 0.8039216f, 0.24705882f); //90cd3f
                        break;
                    case (int)ShipsBoard.shipStatus.empty:
                        col = new Color(0.0627451f, 0.19607843f, 0.35686275f); //10325b
                        break;
                }
                shipContext.Color = col;
            }

            // Starts a countdown only for a flying ship with none running, so repeated Init calls
            // don't stack countdowns on one entry.
            if (ship.fly && !shipContext.IsRunCooldown())
            {
                shipContext.StartCooldown();
            }

            IsChange = true;
        }
    }

    public void CalcArrivedShipCount()
    {
        starCount = Profiles.CurrentProfile.Stars;

        var sl = ShipsManager.GetShips();//получаем заново информацию о кораблях
        // Reset before counting so repeated calls don't accumulate.
        ArrivedShipCount = 0;
        foreach (ShipItem ship in sl)
        {
            if (!ship.isEmpty)
            {
                if (ship.readyForOpening)
                {
                    ArrivedShipCount += 1;
                }
            }
        }

        // Fills the timer fields when Init has not loaded them yet; the cooldown is then reloaded
        // from the profile in every case.
        if(starsToChestLastTime == 0)
        {
            starsToChestLastTime = Profiles.CurrentProfile.StarsToChestLastTime;
        }

        if (starsToChestNextTime == 0)
        {
            starsToChestNextTime = Profiles.CurrentProfile.StarsToChestCoolDownInHours;
        }

        starsToChestNextTime = Profiles.CurrentProfile.StarsToChestCoolDownInHours;
            
        // Seconds left on the star chest: last time plus cooldown minus now, e.g. 1000 + 3600 -
        // 4700 = -100, which counts as expired.
        int seconds = starsToChestLastTime + starsToChestNextTime - GameManager.GetCurrentTime();
        
        // Only exactly 10 stars with an expired timer adds one extra to the arrived count.
        if (starCount == 10 && seconds <= 0)
        {
            ArrivedShipCount +=1;
        }
    }

    //получить корабль с заданным статусом
    public ShipContext GetShipByStatus(int status)
    {
        // Returns the first entry in list order whose Status matches, or null when none does.
        ShipContext ls_ship = null;
        for (int i = 0; i < Items.Count; i++)
        {
            var ship = Items.GetItem(i);
            if (ship.Status == (int)status)
            {
                return ship;
            }
        }
        return ls_ship;
    }
}

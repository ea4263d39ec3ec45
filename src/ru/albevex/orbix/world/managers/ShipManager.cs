/*
 * Tracks four chest slots, called ships, and sends chest-related requests to the server. The
 * EnterAccount message rebuilds every slot from the server's chest headers. After that, each
 * slot's flags (empty, waiting for flight, flying, ready for opening) change locally as flights
 * start, timers expire, or chests are collected or boosted. Collect, boost, buy, clan-award and
 * stars requests all share OnCollectResponse, which raises OnOpenShip and then applies the
 * rewarded resources and cards. TryBoostOpen and TryBuyChest store their target in a field before
 * running an action. BoostOpen and BuyChest later read that field, so the Try call must come
 * first.
 */
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using System;
using System.Collections.Generic;
using Assets.Common.Extensions;
using generated.com.albevex.orbix.messages.structures;
using IoC;
using Albevex.Serialization;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.managers
{
    public class ShipsManager : IShipsManager, IInitialize
    {
        [Inject]
        public IConnection MainConnection { private get; set; }

        [Inject]
        public IGameDataManager GameDataManager { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        [Inject]
        public IActionManager ActionManager { private get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { private get; set; }

        [Inject]
        public IBattleDeckManager BattleDeckManager { private get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        /// <summary>
        /// Invoked from OnCollectResponse with the received chest, before its rewards are applied.
        /// </summary>
        public Action<Chest> OnOpenShip { get; set; }

        public void OnInject()
        {
            // The slots are rebuilt every time an EnterAccount message arrives.
            MainConnection.AddListener(typeof(EnterAccount), Init);
        }

        private void Init(BasicCommand structure)
        {
            var msg = structure as EnterAccount;
            if (msg != null)
            {
                // All four slots 0 to 3 are always filled. Slots past the end of the server's
                // chest list become empty: with two chests, slots 2 and 3 are empty.
                for (int i = 0; i < 4; i++)
                {
                    if (i < msg.chests.Length && msg.chests.Length > 0)
                    {
                        ships[i] = InitItem(msg.chests[i], i, msg.serverTime);
                    }
                    else
                    {
                        ships[i] = InitItem(null, i, msg.serverTime);
                    }
                }
            }
        }

        /// <summary>
        /// This getter also updates state. A flying ship whose time left is negative is switched to
        /// ready before it is returned. For example, a finish time of 1000 at current time 1001
        /// gives -1, so the ship becomes ready; at exactly 0 the ship keeps flying.
        /// </summary>
        public List<ShipItem> GetShips()
        {
            List<ShipItem> shipsInSlot = new List<ShipItem>();
            foreach (var shipItem in ships.Values)
            {
                if (shipItem != null && shipItem.fly && shipItem.GetTimeLeft(GameManager.GetCurrentTime()) < 0)
                {
                    SetReadyForOpening(shipItem.slotId);
                }
                shipsInSlot.Add(shipItem);
            }

            return shipsInSlot;
        }

        /// <summary>
        /// Returns true only when no non-empty ship is flying and at least one non-empty ship is
        /// waiting, meaning it is neither flying nor ready. Expired flights were already switched
        /// to ready by GetShips.
        /// </summary>
        public bool IsAllShipsWaitingForAFlight()
        {
            var shipsInSlot = GetShips();
            bool valid = true;
            foreach (var shipItem in shipsInSlot)
            {
                if (shipItem != null && !shipItem.isEmpty && shipItem.fly)
                {
                    return false;
                }

                if (shipItem != null && !shipItem.isEmpty && !shipItem.fly && !shipItem.readyForOpening)
                {
                    valid = false;
                }
            }

            return !valid;
        }

        /// <summary>
        /// Keyed by slot id; Init fills keys 0 to 3.
        /// </summary>
        private Dictionary<int, ShipItem> ships = new Dictionary<int, ShipItem>();

        public void OnCollectResponse(BasicCommand cmd)
        {
            CollectChestResponse response = cmd as CollectChestResponse;
            if (response != null)
            {
                OnOpenShip.TryCall(response.chest);
                if (response.chest.resources != null)
                {
                    // Only non-zero resource amounts are passed on to the profile.
                    ResourceMap rm = ResourceMap.FromServerArray(response.chest.resources);
                    if (rm != null)
                    {
                        foreach (var pair in rm)
                        {
                            if (pair.Value != 0)
                            {
                                this.UserProfileManager.ChangeResourceValue(pair.Key, pair.Value, false);
                            }
                        }
                    }
                }

                if (response.chest.unitCards != null)
                {
                    // The array index is the card type id and the value is the count to add. For
                    // example, unitCards {0, 3} adds three cards of type 1.
                    for (int i = 0; i < response.chest.unitCards.Length; i++)
                    {
                        int value = response.chest.unitCards[i];
                        if (value > 0)
                        {
                            BattleDeckManager.AddUnitCard(i, value);
                        }
                    }
                }
                
                if (response.chest.spellCards != null)
                {
                    for (int i = 0; i < response.chest.spellCards.Length; i++)
                    {
                        int value = response.chest.spellCards[i];
                        if (value > 0)
                        {
                            BattleDeckManager.AddSpellCard(i, value);
                        }
                    }
                }

                if (response.chest.weaponCards != null)
                {
                    for (int i = 0; i < response.chest.weaponCards.Length; i++)
                    {
                        int value = response.chest.weaponCards[i];
                        if (value > 0)
                        {
                            BattleDeckManager.AddWeaponCard(i, value);
                        }
                    }
                }

                if (response.chest.islandsCards != 0)
                {
                    BattleDeckManager.AddIslandCard(response.chest.islandsCards);
                }

                if (response.starsToChestCoolDownInHours != 0)
                {
                    // The server value is in hours and is stored in seconds: 2 becomes 7200. The
                    // ships board is then re-initialized.
                    this.Profiles.CurrentProfile.StarsToChestCoolDownInHours = response.starsToChestCoolDownInHours * 60 * 60;
                    RootModel.instance.rootContext.ShipsBoard.Init();
                }
            }
        }

        public void CollectClanAward()
        {
            MainMenuController.Instance.ChangeState(MainMenuState.OpenShep, true, true);
            MainConnection.SendMessage(new ClanAwardToChest(), OnCollectResponse);
            // The clan chest flag is cleared right after sending, without waiting for the
            // response.
            RootModel.instance.rootContext.ClanWindow.HaveChest = false;
        }

        public void Collect(int slotId)
        {
            // Any menu other than the attack menu is left first, and then the chest-opening state
            // is entered.
            if (MainMenuController.Instance.CurrentState != MainMenuState.AttackMenu)
            {
                MainMenuController.Instance.Back();    
            }
            MainMenuController.Instance.ChangeState(MainMenuState.OpenShep, true, true);
            MainConnection.SendMessage(new CollectChest()
            {
                chestIndex = slotId,
            }, OnCollectResponse);
            // The slot is marked empty locally as soon as the request is sent.
            ships[slotId].isEmpty = true;
        }

        private ShipItem boostedShip;

        private BoughtChest boughtChest;

        public ShipItem GetBoostedShip()
        {
            return boostedShip;
        }

        public BoughtChest GetBoughtChest()
        {
            return boughtChest;
        }

        public bool TryBoostOpen(int slotId)
        {
            // The slot stored here is what BoostOpen reads later.
            boostedShip = ships[slotId];
            return ActionManager.RunAction<BoostOpenShipAction>();
        }

        public bool TryBuyChest(int id, int price)
        {
            boughtChest = new BoughtChest()
            {
                typeId = id,
                gemPrice = price,
            };

            return ActionManager.RunAction<BuyChestAction>();
        }

        public void BoostOpen()
        {
            MainMenuController.Instance.Back();
            MainMenuController.Instance.ChangeState(MainMenuState.OpenShep, true, true);

            this.MainConnection.SendMessage(new BoostOpenChest()
            {
                chestIndex = boostedShip.slotId
            }, OnCollectResponse);

            var id = boostedShip.slotId;

            // A boosted slot becomes empty, with every state flag cleared.
            ships[id].fly = false;
            ships[id].isEmpty = true;
            ships[id].waitingForFly = false;
            ships[id].readyForOpening = false;
        }

        public void BuyChest()
        {
            MainMenuController.Instance.ChangeState(MainMenuState.OpenShep, true, false);
            this.MainConnection.SendMessage(new BuyChest()
            {
                chestId = boughtChest.typeId
            }, OnBuyChest);
        }

        /// <summary>
        /// A bought chest's response is handled exactly like a collected one.
        /// </summary>
        public void OnBuyChest(BasicCommand cmd)
        {
            OnCollectResponse(cmd);
        }

        public void CollectStarsShip()
        {
            MainMenuController.Instance.ChangeState(MainMenuState.OpenShep, true, true);

            this.MainConnection.SendMessage(new StarsToChest(), OnCollectResponse);
        }

        public void SetReadyForOpening(int slotId)
        {
            ships[slotId].fly = false;
            ships[slotId].isEmpty = false;
            ships[slotId].waitingForFly = false;
            ships[slotId].readyForOpening = true;
        }

        /// <summary>
        /// StartFlight uses this check so that only one slot can be flying at a time.
        /// </summary>
        public bool IsFlyShip()
        {
            foreach (var ship in ships.Values)
            {
                if (ship.fly)
                {
                    return true;
                }
            }

            return false;
        }

        public void StartFlight(int slotId)
        {
            if (IsFlyShip())
            {
                return;
            }

            // This request has no response handler. The slot's timing and flags are set locally
            // straight away.
            this.MainConnection.SendMessage(new OpenChest()
            {
                chestIndex = slotId
            });

            // The opening time is configured in minutes and stored in seconds: 30 minutes gives
            // 1800. The finish time is the current server time plus that duration.
            ships[slotId].fullTime = GameDataManager.GetSpaceship(ships[slotId].typeId).openingTimeM*60;
            ships[slotId].serverFinishTime = GameManager.GetCurrentTime() + ships[slotId].fullTime;
            ships[slotId].fly = true;
            ships[slotId].isEmpty = false;
            ships[slotId].waitingForFly = false;
            ships[slotId].readyForOpening = false;
        }

        /// <summary>
        /// Picks exactly one state per slot. A missing header means empty, and openFinishTime 0
        /// means waiting. Otherwise the finish time is compared with server time: finish 500 at
        /// server 520 gives -20, so the chest is ready, and finish 520 at server 520 gives 0, so it
        /// is flying. Empty slots keep zero type, timing and level.
        /// </summary>
        private ShipItem InitItem(ChestHeader structure, int slotId, int serverTime)
        {
            ShipItem item = new ShipItem();
            item.isEmpty = false;
            item.waitingForFly = false;
            item.readyForOpening = false;
            item.fly = false;

            if (structure == null)
            {
                item.isEmpty = true;
            }
            else if (structure.openFinishTime == 0)
            {
                item.waitingForFly = true;
            }
            else
            {
                int stime = structure.openFinishTime - serverTime;
                if (stime < 0)
                {
                    item.readyForOpening = true;
                }
                else
                {
                    item.fly = true;
                }
            }

            if (structure != null)
            {
                ChestTypeData chestTypeData = GameDataManager.GetSpaceship(structure.chestTypeId);
                item.fullTime = chestTypeData.openingTimeM * 60;
                item.serverFinishTime = structure.openFinishTime;
                item.typeId = structure.chestTypeId;
                item.lvl = structure.getTownhallLevel();
            }

            item.slotId = slotId;

            return item;
        }

        /// <summary>
        /// Returns the chest generation entries for the current town hall level that have a GemCost
        /// of 0 or more.
        /// </summary>
        public List<ChestGenData> GetChestIdForBuying()
        {
            List<ChestGenData> chestURLs = new List<ChestGenData>();
            var townhallLevel = UserProfileManager.Townhall.GetLevel();

            var map = GameDataManager.GetChestGen(townhallLevel);

            foreach (var item in map)
            {
                if (item.Value.GemCost > -1)
                {
                    chestURLs.Add(item.Value);
                }
            }

            return chestURLs;
        }

        /// <summary>
        /// Collects count entries, skipping chest types in the given list. The scan starts at the
        /// next town hall level and moves one level higher each time a level runs out. For example,
        /// with count 3 and town hall level 4, if level 5 has two eligible entries, the third comes
        /// from level 6. A chest type can appear once for each level scanned.
        /// </summary>
        public List<ChestGenData> GetChestIdForBuyingEmptySlots(int count, List<int> shipsIdFoyBuyId)
        {
            List<ChestGenData> chestURLs = new List<ChestGenData>();
            var townhallLevel = UserProfileManager.Townhall.GetLevel() + 1;

            var map = GameDataManager.GetChestGen(townhallLevel);

            while (true)
            {
                foreach (var item in map)
                {
                    if (shipsIdFoyBuyId.IndexOf(item.Value.ChestType) > -1)
                    {
                        continue;
                    }

                    if (item.Value.GemCost > -1)
                    {
                        chestURLs.Add(item.Value);
                        if (chestURLs.Count == count)
                        {
                            return chestURLs;
                        }
                    }
                }
                townhallLevel++;
                map = GameDataManager.GetChestGen(townhallLevel);
            }

        }
    }

    /// <summary>
    /// Holds the chest chosen by TryBuyChest until BuyChest sends its type id.
    /// </summary>
    public class BoughtChest
    {
        public int typeId;
        public int gemPrice;
    }

    /// <summary>
    /// The client-side state of one chest slot. Times are in seconds of server time.
    /// </summary>
    public class ShipItem
    {
        public int typeId;
        public int lvl;
        public int viewId;
        public int fullTime;
        public int serverFinishTime;
        public int slotId;
        public bool isEmpty;
        public bool readyForOpening;
        public bool fly;
        public bool waitingForFly;

        /// <summary>
        /// A positive result is the remaining seconds and a negative one means the finish time has
        /// passed. For example, 1800 - 1500 gives 300.
        /// </summary>
        public int GetTimeLeft(int currnetServerTime)
        {
            return serverFinishTime - currnetServerTime;
        }
    }
}

/*
 * Produces one resource over time into a capped local store and lets the player collect it into
 * the profile. Init reads the hourly production, capacity and resource type from level data. Each
 * Tick adds the per-second rate times the underground source's boost multiplier. Collect moves
 * whole units into the profile, reports the amount to the server, and corrects the profile if the
 * server's figure differs. A tooltip appears once at least one unit is stored and is re-armed
 * through a cooldown after collection. Swap events from the sector UI toggle connector display and
 * refresh home production. During attacks, a damage controller batches incoming damage before
 * calling StealResources.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.world.BuildingHints;
using src.Interfaces;
using src.PlanetTooltips;
using Albevex.Serialization;

namespace ru.albevex.orbix.world.model.buildings
{
    using Assets.src.ru.albevex.orbix.world.model.buildings;

    public class ProductionBuilding : Building, IProductionBuilding
    {
        [IoC.Inject]
        public ISectorUIManager SectorUiManager { private get; set; }

        /// <summary>
        /// True while this building's sector is being swapped; it suppresses ShowConnect in Tick.
        /// </summary>
        private bool isSwapSector;
        private float lastEffectTime;
        /// <summary>
        /// Snapshot values set by OnFirstDamage when damage first lands at full health.
        /// </summary>
        private float startStored;
        private float lastDamageStoredFloat;

        private ResourceType resourceType;
        /// <summary>
        /// Kept as a float so fractional production builds up between ticks; SetResourceStorage
        /// caps it at capacity.
        /// </summary>
        private float stored;
        private float productionRateOneHour;
        private float capacity;
        /// <summary>
        /// The pending timer that will show the collect tooltip again; null when none is pending.
        /// </summary>
        private ICooldownItem tooltipCooldown;
        private ProductionTooltipInformer currentTooltip;

        private ResourceBuildingDamageController damageController;
        protected override void Start()
        {
            base.Start();
            // Start subscribes to these events, and OnDestroy removes each of the same handlers.
            SectorUiManager.OnTerrainSelected += OnTerrainSelected;
            SectorUiManager.OnSwapSectorStarted += OnSwapStarted;
            SectorUiManager.OnSwapSectorEnded += OnSwapEnded;
            SectorUiManager.OnSwapOtherSectorStart += OnSwapStarted;
            SectorUiManager.OnSwapOtherSectorEnd += OnSwapEnded;

            GetProfileManager().OnResourceVariation += OnResourceVariation;
            GetProfileManager().OnMaxResourceVariationDelta += OnMaxResourceVariation;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SectorUiManager.OnTerrainSelected -= OnTerrainSelected;
            SectorUiManager.OnSwapSectorStarted -= OnSwapStarted;
            SectorUiManager.OnSwapSectorEnded -= OnSwapEnded;
            SectorUiManager.OnSwapOtherSectorStart -= OnSwapStarted;
            SectorUiManager.OnSwapOtherSectorEnd -= OnSwapEnded;

            GetProfileManager().OnResourceVariation -= OnResourceVariation;
            GetProfileManager().OnMaxResourceVariationDelta -= OnMaxResourceVariation;
            CooldownManager.RemoveCooldown(tooltipCooldown);

            // Treats destruction as the start of a swap, which sets isSwapSector and hides the
            // underground source's connectors.
            OnSwapStarted(ParentSector);
        }

        protected override void OnChangeLevel()
        {
            base.OnChangeLevel();
            if (GetLevel() == 1)
            {
                AddInfinityCooldown();
            }
        }

        public float GetStoredAmount() 
        {
            return stored;
        }

        private float ProductionRateOneSec 
        { 
            // An hourly rate of 360 gives 0.1 per second.
            get { return productionRateOneHour / 3600f; }
        }

        public void SetCollectedResourceAtPastTime(float quantity, long timeAgoInSeconds)
        {
            // With quantity 5, a rate of 0.1 per second and 100 seconds elapsed, this gives 5 + 10
            // = 15, floored and then capped at capacity.
            SetResourceStorage(Mathf.FloorToInt(quantity + ProductionRateOneSec * timeAgoInSeconds));
        }

        public void InitEnemyCollectedResource()
        {
            // With stored 250.7 and a loot rate of 0.2, this truncates to 250, keeps floor(50.0) =
            // 50 in storage, and passes -50 to LootResource.
            int currentStored = (int)stored;

            int reward = Mathf.FloorToInt(currentStored * GetLootRate());
            SetResourceStorage(reward);

            GetProfileManager().LootResource(resourceType, -reward);
        }

        public void SetResourceStorage(float value) {
            // Only the upper bound is enforced; values below zero are stored as given.
            this.stored = Mathf.Min(value, capacity);
        }

        protected override void Tick()
        {
            base.Tick();
            // No production happens in the IsBuilt state or when the game is outside the Building
            // state.
            if (state == BuildingState.IsBuilt)
                return;
            if (GameManager.GetCurrentState() != GameState.Building)
                return;

            int boostMultiplier = GetProductionBoostMultiplier();
            // A multiplier above 1 can only come from a non-null source, because the multiplier
            // defaults to 1 when there is no source. The source calls below therefore skip a null
            // check.
            if (boostMultiplier > 1)
            {
                var undergroundSource = GetUndergroundSource();

                // Draws the connection only while the sector is not being swapped and the source
                // is not already connected.
                if (!isSwapSector && !GetUndergroundSource().IsConnect)
                    undergroundSource.ShowConnect(this);

                undergroundSource.Tick();
            }

            GenerateResource(boostMultiplier);
        }

        void GenerateResource(int multiplier)
        {           

            // With a rate of 0.1 per second and a multiplier of 2, each call adds 0.2, capped at
            // capacity.
            SetResourceStorage(stored + (multiplier * ProductionRateOneSec));
        }

        public int GetProductionBoostMultiplier()
        {
            int boostMultiplier = 1;

            var source = GetUndergroundSource();

            if (source != null)
            {
                boostMultiplier = source.GetProductionBoostMultiplier(GetBuildingType());
            }

            return boostMultiplier;
        }

        public void Collect()
        {
            // Nothing is collected while less than one whole unit is stored.
            if (stored >= 1)
            {
                SoundManager.PlayOnce(BuildingType.GetCollectSoundByBuilding(GetBuildingType()), true);

                int floor = (int)(Mathf.Floor(stored));
                float remainder = stored - floor;
                float storedBefore = stored;

                var profileManager = GetProfileManager();

                // Whatever ChangeResourceValue returns is added back to the remainder, so that
                // part stays in the building. For example, stored 12.5 gives a floor of 12 and a
                // remainder of 0.5. If the call returns 2, the remainder becomes 2.5 and diff is
                // 10.
                remainder += profileManager.ChangeResourceValue(resourceType, (int)Mathf.Floor(stored));

                SetResourceStorage(remainder);
                var diff = storedBefore - remainder;

                // The effect and the server message are produced only when some amount actually
                // left the building.
                if (diff != 0)
                {
                    this.EffectFactory.CreateEffectFromPool<CollectResourcesEffect>(gameObject).Init(resourceType, (int)diff, true);
                    CollectOnServer((int)diff);
                }

            }

            // The tooltip is removed and its cooldown re-armed whether or not anything was
            // collected.
            DestroyTooltip();

            // Picks one of three messages: the default one, one for a storage building at max
            // level, and one for when the planet has no storage building of that type.
            if (GetProfileManager().IsAllStoragesFull(resourceType))
            {
                BuildingData collectorData = GameDataManager.GetBuildingData<BuildingData>(resourceType.StorageBuildingType.BuildingTypeId, 1);
                string collectorName = Localization.Localize(collectorData.NameKey);
                string message = string.Format(Localization.Localize("NotificationStoragesFull"), collectorName);
                IBuilding storageBuilding = GetSector().Planet.GetBuilding(resourceType.StorageBuildingType);

                if (storageBuilding != null)
                {
                    if (storageBuilding.IsMaxLevel())
                        message = string.Format(Localization.Localize("NotificationStoragesFullMaxLvl"), collectorName);
                }
                else
                    message = string.Format(Localization.Localize("NotificationStoragesFullNoStorage"), collectorName);

                MainMenuController.Instance.ShowMessageRed(message);
            }
        }

        void CollectOnServer(int clientCollected)
        {
            int serverCollected = 0;

            CollectResources msg = new CollectResources()
            {
                layer = (byte)ParentSector.GetSectorLayerType(),
                sectorId = ParentSector.GetId()
            };

            // Takes the first non-zero entry of the response as the server's amount and applies
            // the difference to the profile. A client figure of 10 with a server figure of 8
            // applies -2. If every entry is zero, the full client amount is taken back.
            MainConnection.SendMessage(msg, cmd =>
              {
                  var m = cmd as CollectResourcesResponse;
                  if (m == null)
                      return;
                  foreach (var c in m.resources)
                  {
                      if (c != 0)
                      {
                          serverCollected = c;
                          break;
                      }
                  }
                  if (serverCollected != clientCollected)
                  {
                      GetProfileManager().ChangeResourceValue(resourceType, serverCollected - clientCollected);
                  }
              });
        }

        protected override void StartInit()
        {
            base.StartInit();
            // The damage controller calls StealResources with the batched damage and OnFirstDamage
            // when damage lands at full health.
            damageController = new ResourceBuildingDamageController(this, StealResources, OnFirstDamage);
        }

        float timeBeforeDisplayingNewNotificationBubble;
        protected override void Init()
        {
            base.Init();
            // The delay used by InitTooltipCooldown before the tooltip is shown again.
            timeBeforeDisplayingNewNotificationBubble = GameDataManager.GetCommonData("TimeBeforeDisplayingNewNotificationBubble");
            var data = GetBuildingData() as ResourceBuildingData;
            // Production and capacity are parsed from the level data strings into resource/value
            // pairs. Stored is reset to the Value of a new pair whose only set field is Resource.
            ResourcePair<float> producedResource = ResourcePair<float>.FromString(data.Production);
            ResourcePair<float> storedResource = new ResourcePair<float>()
            {
                Resource = producedResource.Resource
            };
            ResourcePair<float> capacityResource = ResourcePair<float>.FromString(data.StorageCapacity);

            productionRateOneHour = producedResource.Value;
            stored = storedResource.Value;
            capacity = capacityResource.Value;
            resourceType = producedResource.Resource;

            // Runs the swap-end logic for this sector, which shows the source connection and
            // reports home production.
            OnSwapEnded(ParentSector);
        }

        void OnMaxResourceVariation(ResourceMap resourceMap)
        {
            // Reacts only when the change touches this building's resource and a tooltip is
            // currently shown.
            if (resourceMap[resourceType] != 0 && currentTooltip != null)
            {
                currentTooltip.ChangeFull(GetProfileManager().IsAllStoragesFull(resourceType));
            }
        }

        void OnResourceVariation(ResourceType resourceType, int i)
        {
            // The parameter hides the field of the same name, so the field is reached through this
            // and compared by its resource member.
            if (resourceType.resource == this.resourceType.resource && currentTooltip != null)
            {
                currentTooltip.ChangeFull(GetProfileManager().IsAllStoragesFull(resourceType));
            }
        }

        #region Tooltip

        public void InitTooltip()
        {
            if (Settings.IS_EDIT_MODE)
                return;

            // Drops the handle of the cooldown that may have just fired, so InitTooltipCooldown
            // does not try to remove it.
            tooltipCooldown = null;

            // At least one whole unit shows the collect tooltip. Less than one schedules another
            // check after the delay.
            if (state == BuildingState.IsBuilt && stored >= 1)
            {
                currentTooltip = HintsController.Start(new ProductionTooltipItem()
                                                           {
                                                               IsFull = GetProfileManager().IsAllStoragesFull(resourceType),
                                                               Resource = resourceType,
                                                               OnClick = CollectByTooltipClick
                                                           }, this.gameObject) as ProductionTooltipInformer;
            }
            else if (state == BuildingState.IsBuilt && stored < 1)
            {
                InitTooltipCooldown();
            }
        }

        public void InitEnemyTooltip()
        {
            // The count shown is truncated, so a stored value of 0.5 passes the check but displays
            // 0.
            if (stored > 0)
            {
                HintsController.Start(new StorageTooltipItem()
                {
                    count = (int)stored,
                    Resource = resourceType
                }, this.gameObject);
            }
        }

        void CollectByTooltipClick()
        {
            Collect();
        }

        void DestroyTooltip()
        {
            HintsController.DestroyInformer(this.gameObject);
            currentTooltip = null;

            InitTooltipCooldown();
        }

        #region Tooltip Cooldown

        void InitTooltipCooldown()
        {
            // Replacing the pending cooldown keeps at most one tooltip timer alive.
            if (tooltipCooldown != null)
                CooldownManager.RemoveCooldown(tooltipCooldown);

            // A new timer is scheduled only while no tooltip is shown.
            if (currentTooltip == null)
                tooltipCooldown = CooldownManager.AddCooldown(timeBeforeDisplayingNewNotificationBubble, null, OnTimeForNewTooltip);
        }

        void OnTimeForNewTooltip()
        {
            InitTooltip();
        }
        #endregion
        #endregion



        #region SwapSector

        void OnSwapStarted(IPlanetSector sector)
        {
            // Events about other sectors are ignored.
            if (sector == this.ParentSector)
            {
                isSwapSector = true;
                if (GetUndergroundSource() != null)
                    GetUndergroundSource().HideAllConnectors();
            }
        }

        void OnSwapEnded(IPlanetSector sector)
        {
            if (sector == this.ParentSector)
            {
                isSwapSector = false;
                if (GetUndergroundSource() != null)
                    GetUndergroundSource().ShowConnect(this);

                // Home production is floor(multiplier * hourly rate); a multiplier of 2 with 150.5
                // per hour gives 301.
                GetProfileManager().ChangeHomeProduction(resourceType, Mathf.FloorToInt(GetProductionBoostMultiplier() * productionRateOneHour));
            }
        }
        #endregion

        void OnTerrainSelected()
        {
            // Selecting this sector while its tooltip is shown collects the stored resource.
            if (SectorUiManager.GetSelectedSector() == this.ParentSector && currentTooltip != null)
                Collect();
        }

        IUndergroundSource GetUndergroundSource()
        {
            return ParentSector.Planet.GetUndergroundSource(ParentSector.Index);
        }

        protected override void StopUpgrade()
        {
            // After an upgrade stops, the tooltip timer is re-armed and home production is
            // recomputed from the current hourly rate.
            base.StopUpgrade();
            InitTooltipCooldown();
            GetProfileManager().ChangeHomeProduction(resourceType, Mathf.FloorToInt(GetProductionBoostMultiplier() * productionRateOneHour));
        }

        public ResourceType GetProducedResourceType()
        {
            return resourceType;
        }

        public ResourceMap GetResourceProduction()
        {
            return GameDataManager.GetProduction(GetBuildingData());
        }

        public ResourceMap GetNextLevelResourceProduction()
        {
            return GameDataManager.GetProduction(GetNextLevelBuildingData());
        }

        public ResourceMap GetLastLevelResourceProduction()
        {
            return GameDataManager.GetProduction(GetLastLevelBuildingData());
        }

        /// <summary>
        /// The type argument is ignored; the building stores a single resource.
        /// </summary>
        public float GetStoredAmount(ResourceType type)
        {
            return stored;
        }

        public float GetProductionFactor()
        {
            return GetProductionBoostMultiplier();
        }

        public ResourceMap GetStorageCapacity()
        {
            return GameDataManager.GetCapacity(GetBuildingData());
        }

        public ResourceMap GetNextLevelStorageCapacity()
        {
            return GameDataManager.GetCapacity(GetNextLevelBuildingData());
        }

        public ResourceMap GetLastLevelStorageCapacity()
        {
            return GameDataManager.GetCapacity(GetLastLevelBuildingData());
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            // The damage batching runs only in the Attack state.
            if (GameManager.GetCurrentState() == GameState.Attack)
            {
                damageController.OnUpdate();
            }
        }

        private void StealResources(float damage)
        {
        }

        public override void SetDamage(int damage)
        {
            // Runs in a fixed order: the controller checks for first damage and adds the hit to
            // its sum, the base applies the damage, and then the controller flushes the sum if the
            // building is dying.
            damageController.BeforeSetDamage(damage);

            base.SetDamage(damage);

            damageController.AfterSetDamage();
        }

        private void OnFirstDamage()
        {
            startStored = stored;
            lastDamageStoredFloat = 0;
        }

        public override TargetTypeEnum TargetType
        {
            get { return TargetTypeEnum.ResourceBuilding; }
        }

        protected float GetLootRate()
        {
            return ParentSector.Planet.GetCollectorsLootRate();
        }
    }

    /// <summary>
    /// Batches damage dealt to a target and hands the total to a callback once more than a second
    /// of frame time has passed, or at once when the target is dying. It also calls an init
    /// callback whenever damage arrives while the target is at full health.
    /// </summary>
    public class ResourceBuildingDamageController
    {
        private float sumDamage;
        private float time;
        private const float TimeBeforeStealResources = 1;
        private readonly System.Action<float> stealResourceAction;
        private readonly System.Action initAction;
        private readonly ITargetBase currentBuilding;

        public ResourceBuildingDamageController(ITargetBase currentBuilding, System.Action<float> stealResourceAction, System.Action initAction)
        {
            this.currentBuilding = currentBuilding;
             this.stealResourceAction = stealResourceAction;
            this.initAction = initAction;
        }

        public void OnUpdate()
        {
            time += Time.deltaTime;
            // The timer keeps running even when no damage arrives, so the first hit after a quiet
            // spell is flushed on the next update.
            if (time > TimeBeforeStealResources && sumDamage > 0)
            {
                stealResourceAction.TryCall(sumDamage);
                sumDamage = 0;
                time = 0;
            }
        }

        public void BeforeSetDamage(float damage)
        {
            // Checked before the base applies damage, so each hit that lands on a fully healthy
            // target calls the init action.
            if (currentBuilding.HPInPercent >= 1f)
            {
                initAction.TryCall();
            }
            sumDamage += damage;
        }

        public void AfterSetDamage()
        {
            // Flushes the batched sum when the target is dying; the sum is not reset here.
            if ( currentBuilding.IsDying)
            {
                stealResourceAction.TryCall(sumDamage);
            }
        }
    }
}

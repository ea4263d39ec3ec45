/*
 * Extends the army building into a clan castle: it holds donated troops, shows the clan emblem,
 * and runs a cooldown on troop requests whose gem price to skip falls linearly over time.
 * StartInit reads the cooldown length and price from common data, subscribes to planet loading and
 * sets up the range effect. During an attack on the current planet, a defense battle script is
 * attached. RequestTroops sends a chat request and starts the cooldown; TickCallback reports price
 * changes to the one listener. BoostCooldown pays and ends the cooldown early, and EndCallback
 * clears it and notifies the listener. Creating a castle from level 0 sends CreateBuilding instead
 * of an upgrade message.
 */
using UnityEngine;
using System.Collections.Generic;
using ru.albevex.orbix.network;
using generated.com.albevex.clanserver.messages.request;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using external = ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.BuildingHints;
using generated.com.albevex.orbix.messages.client;
using IoC;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.model.buildings
{
    public class ClanCastleBuillding : ArmyBuilding, IClanCastleBuillding
    {
        [Inject]
        public IClanConnection ClanConnection { protected get; set; }

        [Inject]
        public IContainer Container { private get; set; }

        private SpriteRenderer clanIconSpriteRenderer;
        private IClanCastleBuilldingListener eventListener;
        private ICooldownItem currentTroopsRequestCooldown;
        private float cooldownTime;
        private int requestTroopsNowPriceGem;
        private int oldGemPrice;
        private RangeEffectManager range;
        private string cacheIconName = string.Empty;

        public ClanCastleBuillding()
        {
            Units = new List<int>();
        }

        /// <summary>
        /// The last array passed to InitUnits, indexed by unit type with a count per type.
        /// </summary>
        public int[] InitedUnits
        {
            get; 
            private set;
        }

        /// <summary>
        /// Only one listener is kept; subscribing again replaces the previous one.
        /// </summary>
        public void SubscribeListener(IClanCastleBuilldingListener listener)
        {
            eventListener = listener;
        }

        public bool IsCooldown
        {
            get { return currentTroopsRequestCooldown != null; }
        }

        /// <summary>
        /// Example: a cooldown of 600 s with 150 s elapsed leaves 450 s; with no cooldown running,
        /// both times read 0.
        /// </summary>
        public float CooldownLeftTime
        {
            get { return currentTroopsRequestCooldown == null ? 0f : cooldownTime - currentTroopsRequestCooldown.ElapsedTime; }
        }

        public float CooldownElapsedTime
        {
            get { return currentTroopsRequestCooldown == null ? 0f : currentTroopsRequestCooldown.ElapsedTime; }
        }

        protected override void Start()
        {
            base.Start();
            OnActionFinished += OnFinishedUpdate;
        }

        /// <summary>
        /// After a finished action, the profile manager checks the clan level using the castle's
        /// current level.
        /// </summary>
        private void OnFinishedUpdate(ActiveSectorObject obj)
        {
            ParentSector.Planet.GetProfileManager().CheckClanLevel(GetLevel());
        }

        /// <summary>
        /// The common value is in minutes and is multiplied by 60 to get seconds; for example, 10
        /// gives 600.
        /// </summary>
        protected override void StartInit()
        {
            base.StartInit();

            //Cooldown
            cooldownTime = GameDataManager.GetCommonData("ClanTroopsRequestCooldownM") * 60;
            requestTroopsNowPriceGem = (int)GameDataManager.GetCommonData("ClanTroopsRequestCooldownGems");

            GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
            range = new RangeEffectManager();
            range.Initialize(Container, this);
        }

        private void OnAfterPlanetLoaded()
        {
            // The battle script is added only when the castle stands on the current planet, the
            // game is in the Attack state and the castle is built (level above 0).
            if (ParentSector.Planet == Profiles.CurrentPlanet && GameManager.GetCurrentState() == GameState.Attack && GetLevel() > 0)
            {
                InitAttackScript();
            }
        }

        protected void InitAttackScript()
        {
            // Adds the first battle script type listed for this building type, then calls
            // SetBuilding, Initialize and InitializeStates in that order.
            var buildScript = gameObject.AddComponent(BuildingType.GetBattleScript(GetBuildingType())[0]) as IDefenseBuildingController;
            buildScript.SetBuilding(this);
            buildScript.Initialize();
            buildScript.InitializeStates();
        }

        /// <summary>
        /// Caches the first SpriteRenderer among the children, inactive ones included, whose object
        /// is named "Top". If none is found, the search runs again on the next call.
        /// </summary>
        private SpriteRenderer GetClanIconSpriteRenderer()
        {
            if(clanIconSpriteRenderer == null)
            {
                SpriteRenderer[] sprites = transform.GetComponentsInChildren<SpriteRenderer>(true);
                foreach(SpriteRenderer sprite in sprites)
                {
                    if(sprite.transform.name == "Top")
                    {
                        clanIconSpriteRenderer = sprite;
                        break;
                    }
                }
            }
            return clanIconSpriteRenderer;
        }

        /// <summary>
        /// Only the first emblem byte selects the icon; a null or empty emblem clears the cached
        /// name, which hides the icon.
        /// </summary>
        public void InitClanIcon(byte[] clanEmblem)
        {
            if(clanEmblem != null && clanEmblem.Length > 0)
            {
                string spriteName = AlbevexHelper.GetClanIcon(clanEmblem[0]); 
                cacheIconName = spriteName;
            }
            else
            {
                cacheIconName = string.Empty;
            }
            InitClanIcon(cacheIconName);
        }

        /// <summary>
        /// Does nothing if there is no "Top" renderer; an empty name hides the renderer's object
        /// instead of setting a sprite.
        /// </summary>
        public void InitClanIcon(string clanIcon)
        {
            SpriteRenderer renderer = GetClanIconSpriteRenderer();
            if(renderer == null)
                return;                
            if(string.IsNullOrEmpty(clanIcon))
            {
                renderer.gameObject.SetActive(false);
                return;
            }
            renderer.gameObject.SetActive(true);
            Sprite sprite = AlbevexHelper.GetNguiSprite("GUIAtlas", clanIcon);
            renderer.sprite = sprite;
        }

        /// <summary>
        /// units[i] is the count for type i. Example: {2, 0, 1} calls AddUnit(0) twice and
        /// AddUnit(2) once. A null array leaves InitedUnits unchanged.
        /// </summary>
        public void InitUnits(int[] units)
        {
            if(units == null)
                return;
            for(int i =0; i < units.Length; i++)
            {
                for(int j = 0; j < units[i]; j++)
                {
                    AddUnit(i);
                }
            }
            InitedUnits = units;
        }

        

        #region ActiveSectorObject
        public override void InitFromStructure(int uniqueId, int level, IPlanetSector sector)
        {
            ParentSector = sector;
            this.level = level;
            buildingTypeId = uniqueId;

            if (BuilderManager.Sector == sector) // is UPGRADING BUILDING
            {
                LoadAction(GetNextLevelBuildTime(), (int)BuilderManager.LeftTime);
            }
            else
            {
            if (level == 0) // is CREATING BUILDING
                {
                    StartChangingBuildingLevel(GetLevel());
                }
            }

            StartInit();
            Init();
        }

        /// <summary>
        /// At level 0 the castle is created: the building id and category are derived from the
        /// unique id, then the level-1 timer starts. Unlike the upgrade path, this path does not
        /// call ParentSector.UpdateBuilding.
        /// </summary>
        public override void StartUpgrade()
        {
            if (GetLevel() != 0)
            {
                base.StartUpgrade();
            }
            else
            {
                MainConnection.SendMessage(new CreateBuilding
                {
                    buildingId = PlanetHelper.GetBuildingIdByUniqueId(GetId()),
                    categoryId = PlanetHelper.GetCategoryByUniqueId(GetId()),
                    layer = (byte)ParentSector.GetSectorLayerType(),
                    sectorId = ParentSector.GetId()
                });
                StartChangingBuildingLevel(GetLevel());
            }
        }
        #endregion

        #region Cooldowns
        public int GetRequestTroopsNowPriceGem
        {
            get
            {
                // The price interpolates from the full gem price down to 1 as the cooldown
                // elapses, rounded up. Example: price 20, cooldown 600 s, 300 s elapsed gives
                // 10.5, which becomes 11.
                return (int)Mathf.Ceil(Mathf.Lerp(requestTroopsNowPriceGem, 1, CooldownElapsedTime / cooldownTime));
            }
        }

        public void RequestTroops(string msg)
        {
            ClanConnection.SendMessage(new DonateTroopsChatRequest(){text = msg});

            StartCooldownRequestTroops();
        }

        /// <summary>
        /// elapsedTime lets a cooldown in progress resume. If it already reaches cooldownTime, no
        /// cooldown and no progress hint are started.
        /// </summary>
        public void StartCooldownRequestTroops(float elapsedTime = 0)
        {
            if(elapsedTime < cooldownTime)
            {
                currentTroopsRequestCooldown = CooldownManager.AddCooldown(cooldownTime, TickCallback, EndCallback, elapsedTime);
                HintsController.Start(new ProgressInformerItem(){ElapsedTime = elapsedTime, Duration = cooldownTime}, gameObject);
            }
        }

        /// <summary>
        /// While a request cooldown is running, the progress informer is shown again with the
        /// elapsed time after the upgrade stops.
        /// </summary>
        protected override void StopUpgrade()
        {
            base.StopUpgrade();
            if(currentTroopsRequestCooldown != null)
            {
                HintsController.Start(new ProgressInformerItem(){ElapsedTime = currentTroopsRequestCooldown.ElapsedTime, Duration = cooldownTime}, gameObject);
            }
        }

        /// <summary>
        /// The listener hears only about changes in the rounded price; oldGemPrice starts at 0, so
        /// the first tick reports the price.
        /// </summary>
        private void TickCallback()
        {
            if(eventListener != null)
            {
                int newPrice = GetRequestTroopsNowPriceGem;
                if(newPrice != oldGemPrice)
                {
                    eventListener.OnBoostPriceChanged(newPrice);
                    oldGemPrice = newPrice;
                }
            }
        }

        /// <summary>
        /// The remaining time is sent truncated to whole seconds. The price is read and charged
        /// before the cooldown is removed, so it reflects the time elapsed so far.
        /// </summary>
        public void BoostCooldown()
        {
            ClanConnection.SendMessage(new BoostDonateTroopsChatRequest(){timeLeft = (int)CooldownLeftTime});
            
            GetProfileManager().ChangeGems(-GetRequestTroopsNowPriceGem, true);
            CooldownManager.RemoveCooldown(currentTroopsRequestCooldown);
            EndCallback();
        }

        /// <summary>
        /// The hint is removed only in the Ready state, which leaves any construction or upgrade
        /// informer in place.
        /// </summary>
        private void EndCallback()
        {   
            currentTroopsRequestCooldown = null;
            if(eventListener != null)
            {
                eventListener.OnCooldownEnd();
            }
            if(this.state == BuildingState.Ready)
                HintsController.DestroyInformer(gameObject);
        }
        #endregion

        public float GetAttackRange()
        {
            return 3;
        }

        public float GetBlindSpot()
        {
            return 0;
        }

        public override TargetTypeEnum TargetType
        {
            get { return TargetTypeEnum.DefenseBuilding; }
        }

        #region Destroy
        /// <summary>
        /// After the base cleanup, this unsubscribes from planet loading, cancels any running
        /// request cooldown and disposes of the range effect.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.OnAfterPlanetLoaded -= OnAfterPlanetLoaded;
            if(currentTroopsRequestCooldown != null)
            {
                CooldownManager.RemoveCooldown(currentTroopsRequestCooldown);
                currentTroopsRequestCooldown = null;
            }
            range.Dispose();
        }
        #endregion
    }
}

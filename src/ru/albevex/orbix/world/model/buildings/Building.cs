/*
 * Represents a building placed on a planet sector: it tracks the building type, level, hit points
 * and an optional chest, runs timed construction and upgrades, and acts as an attack target in
 * battle. InitFromStructure binds the sector, level and type id. It then either resumes an upgrade
 * already held by BuilderManager or starts construction for a level-0 building, and finally sets
 * HP and calls the subclass Init. An upgrade sends a server message and starts a timed action.
 * When the action finishes, FinishAction raises the level, re-runs Init and stops the action;
 * boosting finishes at once and aborting stops without a level change. Level data is read from
 * GameDataManager, clamped to the type's last level, with level 0 mapped to level 1 data. Damage
 * is scaled by a vulnerability multiplier and clamped to 0..maxHP, and the death path runs once.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using Assets.Common.Extensions;
using generated.com.albevex.orbix.messages.client;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.tutorial;
using src.PlanetTooltips;
using ru.albevex.orbix.world.units;
using src.Interfaces;
using external = ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.BuildingHints;


namespace ru.albevex.orbix.world.model.buildings
{
    public class Building : ActiveSectorObject, IBuilding
    {
        /// <summary>
        /// Start calls MonoInjection.Inject on this object, which is what fills these [Inject]
        /// properties.
        /// </summary>
        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }
        
        [Inject]
        public IConnection MainConnection { protected get; set; }
        
        [Inject]
        public IActionManager ActionManager { protected get; set; }
        
        [Inject]
        public IAttackManager AttackManager { protected get; set; }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [Inject]
        public IBattleStats BattleStats { protected get; set; }

        [Inject]
        public IGameManager GameManager { protected get; set; }

        [Inject]
        public ITutorialController TutorialController { protected get; set; }

        [Inject]
        public IProfiles Profiles { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        [Inject]
        public IAttackTerrainManager AttackTerrainManager { protected get; set; }

        [Inject]
        public IGamePrefabManager PrefabManager { protected get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        [Inject]
        public ISectorUIManager SectorUIManager { protected get; set; }
        
        [Inject]
        public BuildModeStateManager BuildModeStateManager { private get; set; }

        /// <summary>
        /// Both shortcuts read singletons on every access rather than caching them.
        /// </summary>
        protected RootContext rootContext { get { return RootModel.instance.rootContext; } }
        protected MainMenuController mmController { get { return MainMenuController.Instance; } }

        /// <summary>
        /// SetDamage invokes this through TryCall on the hit that first brings HP to zero.
        /// </summary>
        public System.Action OnDie { get; set; }
        public System.Action OnTargetStateChangedAction { get; set; }
        public bool IsDestroyed { get; private set; }
        /// <summary>
        /// ShowUpgradeTooltip sets this to true; nothing in this class resets it.
        /// </summary>
        public bool IsMaxUpdateTime { get; set; }
        
        public System.Action<IPlanetSector> OnBuildingMoved { get; set; }

        /// <summary>
        /// -1 means the building has no chest; HaveChest tests for any value of 0 or more.
        /// </summary>
        protected int chestId = -1;
        protected int buildingTypeId;
        protected int level;
        protected GameObject buildingChest;
        /// <summary>
        /// Holds the cached VulnerabilityCenter; Vector2.zero marks it as not yet computed.
        /// </summary>
        private Vector2 position = Vector2.zero;
        private bool isEnemy = true;
        /// <summary>
        /// Multiplies every incoming hit in SetDamage; AddBuffVulnerability replaces it for a while
        /// and then restores normalMultiplier.
        /// </summary>
        protected float vulnerabilityMultiplier = 1;
        protected float normalMultiplier = 1;
        private UpgradeTooltipInformer currentUpgradeTooltip;
        
        #region Base Methods
        protected virtual void Start()
        {
            MonoInjection.Inject(this);
        }

        /// <summary>
        /// If the builder is busy in this very sector, the upgrade in progress is resumed:
        /// next-level build time as the total, BuilderManager.LeftTime truncated to int as the time
        /// left. Otherwise a level-0 building starts construction with the build time of level 1.
        /// StartInit runs before Init so HP is already set when subclasses initialise.
        /// </summary>
        public virtual void InitFromStructure(int uniqueId, int level, IPlanetSector sector)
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
        /// The world pose is zeroed before parenting; Unity keeps the world transform when
        /// transform.parent is assigned, so ApplyRotation always starts from the origin with no
        /// rotation.
        /// </summary>
        public virtual void SetPosition(float angle, int radius, Transform parent)
        {
            gameObject.transform.position = Vector3.zero;
            gameObject.transform.rotation = Quaternion.identity;
            gameObject.transform.parent = parent;
            PlanetHelper.ApplyRotation(gameObject, angle, radius);
        }
        #endregion

        #region GetBuildingData
        /// <summary>
        /// Writes the clamped value back into level, so an out-of-range level is lowered for good.
        /// Example: last level 10 and level 12 sets level to 10 and returns level 10 data; level 0
        /// returns level 1 data.
        /// </summary>
        public T GetBuildingData<T>() where T : external::BuildingData
        {
            var max = GameDataManager.GetLastBuildingData<external::BuildingData>(buildingTypeId).Level;
            if (level > max)
                level = max;
            return GameDataManager.GetBuildingData<T>(buildingTypeId, level == 0 ? 1 : level);
        }

        /// <summary>
        /// Leaves level untouched. At the last level it returns that level's data again; for
        /// example, level 10 of 10 yields level 10, and level 0 yields level 1.
        /// </summary>
        public T GetNextBuildingData<T>() where T : external::BuildingData
        {
            var max = GameDataManager.GetLastBuildingData<external::BuildingData>(buildingTypeId).Level;
            var nextLev = level + 1;
            if (nextLev > max)
                nextLev = max;
            return GameDataManager.GetBuildingData<T>(buildingTypeId, nextLev == 0 ? 1 : nextLev);
        }

        /// <summary>
        /// Clamps level like the other getters, but always returns the last level's data whatever
        /// the current level is.
        /// </summary>
        public T GetLastBuildingData<T>() where T : external::BuildingData
        {
            var max = GameDataManager.GetLastBuildingData<external::BuildingData>(buildingTypeId).Level;
            if (level > max)
                level = max;
            return GameDataManager.GetBuildingData<T>(buildingTypeId, GetLastLevel());
        }

        protected external::BuildingData GetBuildingData()
        {
            var max = GameDataManager.GetLastBuildingData<external::BuildingData>(buildingTypeId).Level;
            if (level > max)
                level = max;
            return GameDataManager.GetBuildingData<external::BuildingData>(buildingTypeId, level == 0 ? 1 : level);
        }

        /// <summary>
        /// Returns null when the building is already at its last level. Callers that dereference
        /// it, such as GetNextTHLevelRequired, GetNextLevelBuildTime, GetNextLevelHP and
        /// GetNextLevelBuildCost, rely on IsNextLevelExist being true. If level + 1 has no data,
        /// the current level's data is used.
        /// </summary>
        protected external::BuildingData GetNextLevelBuildingData()
        {
            var currentBuildingLevelData = GetLastLevelBuildingData();
            if (currentBuildingLevelData.Level == level)
            {
                return null;
            }

            var data =
                GameDataManager.GetBuildingData<external::BuildingData>(buildingTypeId, level + 1) ??
                GameDataManager.GetBuildingData<external::BuildingData>(buildingTypeId, level);
            return data;
        }

        protected external::BuildingData GetLastLevelBuildingData()
        {
            return GameDataManager.GetLastBuildingData<external::BuildingData>(buildingTypeId);
        }        
        #endregion

        public virtual bool HasPlate()
        {
            return true;
        }

        public virtual void ChangeSector(IPlanetSector newSector)
        {
            ParentSector = newSector;
            OnBuildingMoved.TryCall(newSector);
        }

        /// <summary>
        /// The tutorial is told about the upgrade start only when ActionManager reports that
        /// UpgradeBuildingAction ran.
        /// </summary>
        public virtual bool TryStartUpgrade()
        {
            var res = ActionManager.RunAction<UpgradeBuildingAction>();
            if (res && TutorialController.IsActive)
            {
                TutorialController.OnBuildingUpgradeStart(GetBuildingType());
            }
            return res;
        }

        #region CA_Methods
        public override void BoostAction()
        {
            BoostUpgrade();
        }

        public override string GetName()
        {
            return GetBuildingData().NameKey;
        }

        public override ResourceMap GetActionCost()
        {
            return GetNextLevelBuildCost();
        }
        #endregion

        #region GetterMethods
        /// <summary>
        /// Narrows the type id to short; GetBuildingType uses this value as the key into
        /// BuildingType.buildings.
        /// </summary>
        public short GetBuildingTypeId()
        {
            return (short)buildingTypeId;
        }

        public int GetId()
        {
            return buildingTypeId;
        }

        public BuildingType GetBuildingType()
        {
            return BuildingType.buildings[GetBuildingTypeId()];
        }

        public int GetNextTHLevelRequired()
        {
            return GetNextLevelBuildingData().TownHallLevel;
        }

        public string GetDescription()
        {
            return GetBuildingData().DescriptionKey;
        }

        /// <summary>
        /// This is the negation of IsMaxLevel; both compare level with the last level's Level.
        /// </summary>
        public bool IsNextLevelExist()
        {
            return level != GetLastLevelBuildingData().Level;
        }

        public int GetNextLevelBuildTime()
        {
            return GetNextLevelBuildingData().BuildTime;
        }

        public ResourceMap GetNextLevelBuildCost()
        {
            return GameDataManager.GetBuildingCost(GetNextLevelBuildingData());
        }

        public ResourceMap GetBuildingCost()
        {
            return GameDataManager.GetBuildingCost(GetBuildingData());
        }

        public string GetIconName()
        {
            return GetBuildingData().Icon;
        }

        public string GetViewPath()
        {
            return GetBuildingData().ViewPath;
        }

        public int GetLastLevelHP()
        {
            return GetLastLevelBuildingData().MaxHP;
        }

        public int GetLastLevel()
        {
            return GetLastLevelBuildingData().Level;
        }

        public int GetHP()
        {
            return GetBuildingData().MaxHP;
        }

        public int GetNextLevelHP()
        {
            return GetNextLevelBuildingData().MaxHP;
        }

        public int GetLevel()
        {
            return level;
        }

        public int GetChestId()
        {
            return chestId;
        }

        public bool HaveChest()
        {
            return chestId >= 0;
        }

        public bool IsMaxLevel()
        {
            return GetLastLevelBuildingData().Level == level;
        }

        /// <summary>
        /// Enum.Parse throws if the AutoTerramorph string does not name a TerrainShape member.
        /// </summary>
        public TerrainShape GetTerrainShape()
        {
            return (TerrainShape)System.Enum.Parse(typeof(TerrainShape), GetBuildingData().AutoTerramorph);
        }

        /// <summary>
        /// The server is told to cancel for this sector and layer, and the action is then stopped
        /// locally without changing the level.
        /// </summary>
        public void AbortUpgade()
        {
            MainConnection.SendMessage(new CancelUpgradeBuilding
            {
                sectorId = ParentSector.GetId(),
                layer = (byte)ParentSector.GetSectorLayerType()
            });
            StopUpgrade();
        }

        /// <summary>
        /// Finishes locally straight after sending the message: FinishAction runs FinishUpgrade, so
        /// the level rises at once instead of when the timer ends.
        /// </summary>
        public virtual void BoostUpgrade()
        {
            MainConnection.SendMessage(new BoostUpgrade
            {
                sectorId = ParentSector.GetId(),
                layer = (byte)ParentSector.GetSectorLayerType()
            });
            FinishAction();
        }

        /// <summary>
        /// The timer uses the build time of level + 1, and the sector view is refreshed after the
        /// action has started.
        /// </summary>
        public virtual void StartUpgrade()
        {
            MainConnection.SendMessage(new UpgradeBuilding
            {
                sectorId = ParentSector.GetId(),
                layer = (byte)ParentSector.GetSectorLayerType()
            });

            StartChangingBuildingLevel(GetLevel());
            ParentSector.UpdateBuilding();
        }

        /// <summary>
        /// Init runs again for the new level. The tutorial treats reaching level 1 as construction
        /// finished and any higher level as an upgrade finished.
        /// </summary>
        protected virtual void OnChangeLevel()
        {
            Init();
            if(GetLevel() == 1 && TutorialController.IsActive)
            {
                TutorialController.OnBuildingCreateEnd(GetBuildingType());
            }
            if(GetLevel() > 1 && TutorialController.IsActive)
            {
                TutorialController.OnBuildingUpgradeEnd(GetBuildingType());
            }
        }

        protected virtual void Init()
        { }

        /// <summary>
        /// Current and max HP both start at the full HP of the current level's data. UpdateHP does
        /// the same, so calling it also refills any damage taken.
        /// </summary>
        protected virtual void StartInit()
        {
            currentHP = GetHP();
            maxHP = GetHP();
        }

        public virtual void UpdateHP()
        {
            currentHP = GetHP();
            maxHP = GetHP();
        }
        #endregion

        #region CA_Internal_Methods

        protected virtual void StopUpgrade()
        {
            ParentSector.UpdateBuilding();
            StopAction();
        }

        /// <summary>
        /// The player's experience animation starts from this building's vulnerability center. The
        /// level is raised before OnChangeLevel so Init sees the new level.
        /// </summary>
        private void FinishUpgrade()
        {
            rootContext.Player.StarFromPosTransform = null;
            rootContext.Player.StarFromPos = VulnerabilityCenter;
            rootContext.Player.ShowAddExpAnim = true;
            level++;
            OnChangeLevel();
            StopUpgrade();
        }
        #endregion

        #region Editor
        /// <summary>
        /// Method for Editor, level can be zero
        /// </summary>
        public virtual void SetLevelForEditMode(int lvl)
        {
            if (lvl > GetLastLevelBuildingData().Level)
                lvl = GetLastLevelBuildingData().Level;

            if (lvl <= 0)
            {
                if (this is ClanCastleBuillding)
                    lvl = 0;
                else
                    lvl = 1;
            }

            var script = GetComponent<IdleBuildingAnimationController>();
            if (script != null)
            {
                Destroy(script);
            }

            level = lvl;
            OnChangeLevel();
            StopUpgrade();
        }

        /// <summary>
        /// A value of 0 or more creates the chest object; a negative value removes it.
        /// </summary>
        public void SetChestIdForEditMode(int val)
        {
            chestId = val;
            if (val >= 0)
            {
                CreateBuildingChest();
            }
            else
            {
                DestroyBuildingChest();
            }
        }

        /// <summary>
        /// Creating Chest , for Editor
        /// </summary>
        public void CreateBuildingChest()
        {
            // At most one chest object is created; it is parented to the building at local offset
            // (30, -50, 0) with no rotation.
            if (buildingChest == null)
            {
                buildingChest = Instantiate(PrefabManager.GetBuildingChest());
                buildingChest.transform.parent = gameObject.transform;
                buildingChest.transform.localPosition = new Vector3(30, -50, 0);
                buildingChest.transform.localRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// Destroying Chest , for Editor
        /// </summary>
        public void DestroyBuildingChest()
        {
            if (buildingChest != null)
            {
                Destroy(buildingChest);
            }
        }
        #endregion

        #region CA_Internal_Methods

        /// <summary>
        /// The time comes from the data of level flomLevel + 1; for example, construction from
        /// level 0 uses level 1's BuildTime. There is no clamp, so there must be data for that next
        /// level.
        /// </summary>
        protected virtual void StartChangingBuildingLevel(int flomLevel)
        {
            leftSecondsToAction = GameDataManager.GetBuildingData<external::BuildingData>(GetBuildingTypeId(), flomLevel + 1).BuildTime;
            StartAction();
        }
        #endregion

        #region OverrideCA_METHODS
        /// <summary>
        /// FinishUpgrade runs before base.FinishAction, so anything the base step triggers already
        /// sees the raised level.
        /// </summary>
        protected override void FinishAction() 
        {
            this.FinishUpgrade();

            base.FinishAction();
        }

        protected override IProfileManager GetProfileManager()
        {
            return ParentSector.Planet.GetProfileManager();
        }
        #endregion

        protected int currentHP;
        protected int maxHP;

        public int GetCurrentHP()
        {
            return currentHP;
        }

        /// <summary>
        /// Float ratio of current to max HP. Example: 250 of 1000 gives 0.25.
        /// </summary>
        public float HPInPercent {
            get { return (float)currentHP / maxHP; }
        }

        /// <summary>
        /// Damage is scaled and rounded up. Example: 10 at multiplier 1.25 gives 12.5, which
        /// becomes 13. The scaled value is what BattleStats records, before HP is clamped. A
        /// negative value heals, but never past maxHP.
        /// </summary>
        public virtual void SetDamage(int damage)
        {
            damage = Mathf.CeilToInt(damage * GetVulnerabilityMultiplier());
            BattleStats.WriteBuildingDamage(this, damage);

            currentHP -= damage;

            if (currentHP < 0)
            {
                currentHP = 0;
            }

            if (currentHP > maxHP)
            {
                currentHP = maxHP;
            }

            // The death path runs once, on the first hit that brings HP to 0; IsDying is set last,
            // so listeners still see it as false.
            if (currentHP == 0)
            {
                if (IsDying)
                {
                    return;
                }
                this.ParentSector.Planet.KillBuilding(this);
                OnDie.TryCall();
                TargetManager.InformAllTargetsAboutStateChanged(this);
                IsDying = true;
            }
            else
            {
                // A non-lethal hit refreshes the HP hint with the percentage, the level and the
                // enemy flag.
                this.HintsController.Reset<BaseBuildingHintInformer>(new HPTooltipItem(){pct = HPInPercent, lvl = this.level, isEnemy = this.isEnemy}, this.gameObject);
            }
        }

        public bool IsEnemy
        {
            get {return isEnemy; }
            set {isEnemy = value; }
        }

        public virtual TargetTypeEnum TargetType
        {
            get { return TargetTypeEnum.Other; }
        }

        public float VulnerabilityRadius
        {
            get 
            {
                return 100;
            }
        }

        public Vector2 VulnerabilityCenter
        {
            get
            {
                // Computed on first use from the angle of the world position on the current
                // planet, using the island layer flag. It is then cached in position; if the
                // computed point is itself Vector2.zero, it is recomputed on each call.
                return position = position == Vector2.zero ? this.Profiles.CurrentPlanet.GetPointByAngle(this.Profiles.CurrentPlanet.GetAngleByCoords(transform.position), GetLayer() == SectorLayerType.Island) : position;                
            }
        }

        public Vector2 GraphicPosition
        {
            get { return transform.position; }
        }

        public bool IsDying { get; set; }
        /// <summary>
        /// A building stops being attackable once it is dying or the battle has ended.
        /// </summary>
        public bool IsUnvailableForAttack { get { return IsDying || AttackManager.IsBattleEnd; } }

        public Transform Transform
        {
            get { return this.transform; }
        }

        public bool IsOnGround
        {
            get { return true; }
        }

        public bool LowFlying
        {
            get { return false; }
        }

        public bool HasPointer { get; set; }

        public SectorLayerType GetLayer()
        {
            return ParentSector.GetSectorLayerType();
        }

        /// <summary>
        /// The pooled attack-target effect is attached only once; HasPointer must be cleared from
        /// outside before another one can be attached.
        /// </summary>
        public void SetPointer()
        {
            if (!HasPointer)
            {
                var effect = EffectFactory.CreateEffectFromPool<AttackTargetEffect>(gameObject);
                effect.SetTarget(this);
                effect.Play();
                HasPointer = true;
            }
        }

        public void OnTargetStateChanged()
        {
            OnTargetStateChangedAction.TryCall();
        }

        public int CurrentHp()
        {
            return currentHP;
        }

        public int MaxHp()
        {
            return maxHP;
        }

        public int Level()
        {
            return level;
        }

        public IPlanetSector GetSector()
        {
            return this.ParentSector;
        }

        public bool IsDynamic
        {
            get { return false; }
        }

        public GameObject GetEffectParentGameObject()
        {
            return this.gameObject;
        }

        public bool IsInitialized()
        {
            return true;
        }

        public ITargetBase GetTargetBase()
        {
            return this;
        }

        /// <summary>
        /// A building in the Ready state plays its type's select sound; any other state plays the
        /// builders' sound.
        /// </summary>
        public override void PlaySelectSound()
        {
            if (this.state == BuildingState.Ready)
            {
                SoundManager.PlayOnce(BuildingType.GetSelectSoundByBuilding(this.GetBuildingType()));
            }
            else
            {
                SoundManager.PlayOnce(SoundTrigger.Builders_Sound);
            }
        }

        /// <summary>
        /// The new value replaces the multiplier rather than stacking with it. The icon effect is
        /// placed 200 units along the view's up vector. Each call schedules its own reset to
        /// normalMultiplier after duration.
        /// </summary>
        public virtual void AddBuffVulnerability(float duration, float value)
        {
            vulnerabilityMultiplier = value;
            var effect = EffectFactory.CreateEffectFromPool<SpellVulnerabilityIconEffect>(this.View.gameObject);
            effect.transform.position = new Vector3(this.View.transform.position.x, this.View.transform.position.y, this.View.transform.position.z) + this.View.transform.up * 200f;
            effect.Init(duration);
            effect.Play();
            CooldownManager.AddCooldown(duration, null, () => { vulnerabilityMultiplier = normalMultiplier; }, 0, Time.fixedDeltaTime);
        }

        public float GetVulnerabilityMultiplier()
        {
            return vulnerabilityMultiplier;
        }

        public bool[] GetTagMask()
        {
            return new bool[0];
        }

        /// <summary>
        /// IsDestroyed is set before base.OnDestroy runs; TargetManager is then told about the
        /// removal with this building's enemy flag.
        /// </summary>
        protected override void OnDestroy()
        {
            IsDestroyed = true;
            base.OnDestroy();
            TargetManager.DestroyBuilding(this, IsEnemy);
        }

        /// <summary>
        /// Does nothing without a HintsController or while a tooltip is already shown. The informer
        /// is cast with as, so a different informer type leaves currentUpgradeTooltip null, and a
        /// later call would start another one.
        /// </summary>
        public void ShowUpgradeTooltip()
        {
            if(HintsController == null)
                return;
            if(currentUpgradeTooltip != null)
            {
                return;
            }
            IsMaxUpdateTime = true;
            currentUpgradeTooltip = HintsController.Start(new UpgradeTooltipItem(){OnClick = UpgradeTooltipClick}, gameObject) as UpgradeTooltipInformer;            
        }

        /// <summary>
        /// Cancels any build or move mode and hides the tooltip. It selects this sector in both the
        /// UI and the planet if it is not already selected, then opens the building info window.
        /// </summary>
        private void UpgradeTooltipClick()
        {
            SectorUIManager.TryCancelBuildOrMoveBuilding();
            HideUpgradeTooltip();
            if(SectorUIManager.GetSelectedSector() != GetSector())
            {
                SectorUIManager.SetSelectedSector(GetSector());
                GetSector().Planet.SetSelectedSector(GetSector());
            }
            mmController.ChangeState(MainMenuState.WindowInfoBuilding, true);
            rootContext.BuildingInfoWindow.Init(true);
        }

        public void HideUpgradeTooltip()
        {
            if(currentUpgradeTooltip != null)
            {
                DestroyUpgradeTooltip();
            }
        }

        public bool HaveUpgradeTooltip()
        {
            return currentUpgradeTooltip != null;
        }

        /// <summary>
        /// Removes the informer attached to this game object and clears the reference so
        /// ShowUpgradeTooltip can create a new one.
        /// </summary>
        private void DestroyUpgradeTooltip()
        {
            HintsController.DestroyInformer(gameObject);
            currentUpgradeTooltip = null;
        }
    }
}

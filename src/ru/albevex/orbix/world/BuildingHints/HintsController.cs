/*
 * Creates, tracks and removes hint widgets such as progress bars and tooltips attached to game
 * objects, and picks at most one building to show an upgrade tooltip. Each hint item type is
 * mapped both to a prefab and to an informer component type. Start instantiates the prefab under
 * the target, injects dependencies and initializes the informer, keeping one informer per target
 * in currentInformers. The first Start also loads the prefabs and subscribes to planet-load,
 * builder and resource events. Those events rerun InitUpgradeTooltip, and a planet about to load
 * clears every tracked informer.
 */
using System;
using System.Collections.Generic;
using Assets.Common;
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.resources;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.input.manager.adapters;
using src.PlanetTooltips;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ru.albevex.orbix.world.BuildingHints
{
    public class HintsController : IHintsController
    {
        /// <summary>
        /// Keyed by the exact runtime type of the item, so subclasses such as IslandHPTooltipItem
        /// need their own entries; indexing with an unmapped type throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Type, Type> progressBarsTypes = new Dictionary<Type, Type>();
        /// <summary>
        /// One informer per target object; a value can be null when the instantiated prefab lacks
        /// the mapped component, and Clear skips such entries.
        /// </summary>
        private readonly Dictionary<GameObject, BaseBuildingHintInformer> currentInformers = new Dictionary<GameObject, BaseBuildingHintInformer>();
        /// <summary>
        /// Filled only in Initialize, so it is empty until the first Start call.
        /// </summary>
        private readonly Dictionary<Type, GameObject> progressBarsPrefabs = new Dictionary<Type, GameObject>();


        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each item type may appear only once here.
        /// </summary>
        public HintsController()
        {
            progressBarsTypes.Add(typeof(ProgressInformerItem), typeof(PBInformer));
            progressBarsTypes.Add(typeof(ProgressInformerUnitItem), typeof(PBUnitInformer));
            progressBarsTypes.Add(typeof(ProgressInformerCoreItem), typeof(PBCoreInformer));
            progressBarsTypes.Add(typeof(ProductionTooltipItem), typeof(ProductionTooltipInformer));
            progressBarsTypes.Add(typeof(UpgradeTooltipItem), typeof(UpgradeTooltipInformer));
            progressBarsTypes.Add(typeof(ArmyCampTooltipItem), typeof(ArmyCampFullInformer));
            progressBarsTypes.Add(typeof(StorageTooltipItem), typeof(StorageTooltipInformer));
            progressBarsTypes.Add(typeof(HPTooltipItem), typeof(HPTooltipInformer));
            progressBarsTypes.Add(typeof(IslandHPTooltipItem), typeof(IslandHpTooltipInformer));
            progressBarsTypes.Add(typeof(BoostFriendTooltipArmy), typeof(BoostFriendTooltipArmyInformer));
            progressBarsTypes.Add(typeof(BoostFriendTooltipBuildings), typeof(BoostFriendTooltipBuildingInformer));
            progressBarsTypes.Add(typeof(BoostFriendTooltipUndergroundSource), typeof(BoostFriendTooltipUndSourceInformer));
        }

        [Inject]
        public IGamePrefabManager GamePrefabManager { private get; set; }

        [Inject]
        public IContainer Container { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        [Inject]
        public ICooldownManager CooldownManager { private get; set; }

        [Inject]
        public ICheckBuyManager CheckBuyManager { protected get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { private get; set; }

        [Inject]
        public ITutorialController TutorialController { private get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        [Inject]
        public IBuilderManager BuilderManager { private get; set; }

        private IUserPlanet planet
        {
            get { return Profiles.CurrentPlanet; }
        }

        /// <summary>
        /// Guards Initialize so event handlers and prefab entries are added once; a second Add of
        /// the same key would throw.
        /// </summary>
        private bool isInitalized = false;

        private SelectionAdapter adapter;

        /// <summary>
        /// Called only from Start, so upgrade-tooltip selection does not react to any event until
        /// the first hint has been started.
        /// </summary>
        void Initialize()
        {
            if (!isInitalized)
            {
                GameManager.OnBeforePlanetLoaded += OnBeforePlanetLoaded;
                // Upgrade-tooltip selection is redone once a planet has finished loading.
                GameManager.OnAfterPlanetLoaded += InitUpgradeTooltip;
                BuilderManager.OnWorkerOccupied += OnWorkerOccupied;
                BuilderManager.OnWorkerFree += OnWorkerFree;
                UserProfileManager.OnResourceVariation += OnResourceVariation;
                

                progressBarsPrefabs.Add(typeof(ProgressInformerItem), GamePrefabManager.GetBuildingHint(BuildingHintType.ProgressInformer));
                progressBarsPrefabs.Add(typeof(ProgressInformerUnitItem), GamePrefabManager.GetBuildingHint(BuildingHintType.ProgressInformerUnit));
                progressBarsPrefabs.Add(typeof(ProgressInformerCoreItem), GamePrefabManager.GetBuildingHint(BuildingHintType.ProgressInformerCore));
                progressBarsPrefabs.Add(typeof(ProductionTooltipItem), GamePrefabManager.GetBuildingHint(BuildingHintType.ProductionTooltip));
                progressBarsPrefabs.Add(typeof(UpgradeTooltipItem), GamePrefabManager.GetBuildingHint(BuildingHintType.UpgradeTooltip));
                progressBarsPrefabs.Add(typeof(ArmyCampTooltipItem), GamePrefabManager.GetBuildingHint(BuildingHintType.ArmyCampTooltip));
                progressBarsPrefabs.Add(typeof(StorageTooltipItem), GamePrefabManager.GetBuildingHint(BuildingHintType.StorageTooltip));
                progressBarsPrefabs.Add(typeof(HPTooltipItem), GamePrefabManager.GetBuildingHint(BuildingHintType.HPInformer));
                progressBarsPrefabs.Add(typeof(IslandHPTooltipItem), GamePrefabManager.GetBuildingHint(BuildingHintType.IslandHPInformer));
                progressBarsPrefabs.Add(typeof(BoostFriendTooltipArmy), GamePrefabManager.GetBuildingHint(BuildingHintType.BoostFriendArmy));
                progressBarsPrefabs.Add(typeof(BoostFriendTooltipBuildings), GamePrefabManager.GetBuildingHint(BuildingHintType.BoostFriendBuildings));
                progressBarsPrefabs.Add(typeof(BoostFriendTooltipUndergroundSource), GamePrefabManager.GetBuildingHint(BuildingHintType.BoostFriendUndergroundSource));
                isInitalized = true;
            }
        }

        private void OnWorkerFree()
        {
            InitUpgradeTooltip();
        }

        private void OnWorkerOccupied(IPlanetSector obj)
        {
            InitUpgradeTooltip();
        }

        private void OnResourceVariation(ResourceType arg1, int arg2)
        {
            InitUpgradeTooltip();
        }

        private void OnBeforePlanetLoaded()
        {
            Clear();
        }

        /// <summary>
        /// Several events in one frame, such as a resource change and an occupied worker, lead to a
        /// single recomputation.
        /// </summary>
        private int LastInitFrame = 0;

        private void InitUpgradeTooltip()
        {
            if (LastInitFrame == Time.frameCount)
                return;
            LastInitFrame = Time.frameCount;

            // Returns without hiding existing tooltips. The frame is already recorded, so another
            // call later in the same frame is skipped too.
            if (BuilderManager.IsBusy || TutorialController.IsActive || !(Profiles.CurrentPlanet is UserPlanet))
            {
                return;
            }

            IBuilding bestToUpgradeBuilding = null;

            // A barracks that is ready, below level 3, allowed by the town hall level and
            // affordable wins outright, and the wider search below is skipped.
            List<IBuilding> barracks = planet.GetBuildings<IBarracksBuilding>();
            if (barracks.Count > 0
                &&
                barracks[0].GetState() == BuildingState.Ready
                &&
                barracks[0].GetLevel() < 3
                &&
                barracks[0].GetNextTHLevelRequired() <= UserProfileManager.Townhall.GetLevel()
                &&
                CheckBuyManager.CheckResources(barracks[0].GetNextLevelBuildCost())
            )
            {
                bestToUpgradeBuilding = barracks[0];
            }

            // Otherwise sectors and then islands are scanned for ready, affordable buildings with
            // a next level, and the one with the longest next-level build time wins. A town hall
            // is exempt from the town hall level rule. Ties keep the first found, so sectors beat
            // islands: a 60 s sector upgrade loses to a 120 s island one, but not to an equal 60 s
            // one.
            if (bestToUpgradeBuilding == null)
            {
                for (int i = 0; i < planet.GetSectorsCount(); i++)
                {
                    IBuilding building = planet.GetSector(i).GetBuilding();

                    if (building != null && building.IsNextLevelExist() && building.GetState() == BuildingState.Ready)
                    {
                        if (building.GetNextTHLevelRequired() <= UserProfileManager.Townhall.GetLevel() || building is ITownHallBuilding)
                        {
                            if (CheckBuyManager.CheckResources(building.GetNextLevelBuildCost()))
                            {
                                if (bestToUpgradeBuilding == null || building.GetNextLevelBuildTime() > bestToUpgradeBuilding.GetNextLevelBuildTime())
                                    bestToUpgradeBuilding = building;
                            }
                        }
                    }
                }

                // Islands are indexed over the sector count, and GetIsland can return null for an
                // index.
                for (int i = 0; i < planet.GetSectorsCount(); i++)
                {
                    if (planet.GetIsland(i) != null)
                    {
                        IBuilding building = planet.GetIsland(i).GetBuilding();

                        if (building != null && building.IsNextLevelExist() && building.GetState() == BuildingState.Ready)
                        {
                            if (building.GetNextTHLevelRequired() <= UserProfileManager.Townhall.GetLevel() || building is ITownHallBuilding)
                            {
                                if (CheckBuyManager.CheckResources(building.GetNextLevelBuildCost()))
                                {
                                    if (bestToUpgradeBuilding == null || building.GetNextLevelBuildTime() > bestToUpgradeBuilding.GetNextLevelBuildTime())
                                        bestToUpgradeBuilding = building;
                                }
                            }
                        }
                    }
                }
            }

            // Every other building has its tooltip hidden and IsMaxUpdateTime cleared; when
            // nothing was chosen, every building is hidden and none is shown.
            for (int i = 0; i < planet.GetSectorsCount(); i++)
            {
                IBuilding building = planet.GetSector(i).GetBuilding();
                if (building != null && building != bestToUpgradeBuilding)
                {
                    building.HideUpgradeTooltip();
                    building.IsMaxUpdateTime = false;
                }
            }

            for (int i = 0; i < planet.GetSectorsCount(); i++)
            {
                if (planet.GetIsland(i) != null)
                {
                    IBuilding building = planet.GetIsland(i).GetBuilding();
                    if (building != null && building != bestToUpgradeBuilding)
                    {
                        building.HideUpgradeTooltip();
                        building.IsMaxUpdateTime = false;
                    }
                }
            }

            if (bestToUpgradeBuilding != null)
                bestToUpgradeBuilding.ShowUpgradeTooltip();
        }

        #region IHintsController Implementation
        /// <summary>
        /// Returns null for objects with no tracked informer.
        /// </summary>
        public BaseBuildingHintInformer GetHintInformer(GameObject go)
        {
            if (currentInformers.ContainsKey(go))
            {
                return currentInformers[go];
            }
            return null;
        }

        /// <summary>
        /// Replaces any informer already tracked for this object by disposing it first.
        /// </summary>
        public BaseBuildingHintInformer Start(BaseBuildingHintItem baseBuildingHintItem, GameObject gameObject)
        {
            Initialize();
            if (currentInformers.ContainsKey(gameObject))
            {
                DestroyInformer(gameObject);
            }
            // An item type missing from either map throws KeyNotFoundException here.
            Type tItem = baseBuildingHintItem.GetType();
            GameObject newHint = progressBarsPrefabs[tItem].InstantiateInParent(gameObject.transform, false);
            BaseBuildingHintInformer barInformer = newHint.GetComponent(progressBarsTypes[tItem]) as BaseBuildingHintInformer;
            // The item is injected in every case; the informer is injected and initialized only
            // when the mapped component was found, yet it is tracked even when null.
            Container.Inject<BaseBuildingHintItem>(baseBuildingHintItem);
            if (barInformer != null)
            {
                Container.Inject<BaseBuildingHintInformer>(barInformer);
                barInformer.Initialize(baseBuildingHintItem, CooldownManager);
            }
            currentInformers.Add(gameObject, barInformer);
            return barInformer;
        }


        /// <summary>
        /// Used for reset animation informer
        /// </summary>
        public BaseBuildingHintInformer Reset<T>(BaseBuildingHintItem baseBuildingHintItem, GameObject gameObject) where T:BaseBuildingHintInformer
        {
            // For a tracked object, the existing child informer is reused rather than recreated:
            // the widget alpha is set back to 1, the tween left by a hide animation is removed,
            // then the informer is reinjected and reinitialized with the new item. Untracked
            // objects fall back to Start.
            if (currentInformers.ContainsKey(gameObject))
            {
                Type tItem = baseBuildingHintItem.GetType();
                // Searches the object and its children for the mapped component; the cast yields
                // null when it is not a T, and then null is returned without changing the tracked
                // entry.
                T barInformer = gameObject.GetComponentInChildren(progressBarsTypes[tItem]) as T;
                UITweener tween = barInformer != null ? barInformer.gameObject.GetComponent<UITweener>() : null;
                if (tween != null)
                {
                    UIWidget widget = tween.GetComponentInChildren<UIWidget>();
                    widget.alpha = 1;
                }
                if (tween != null)
                    Object.Destroy(tween);
                if (barInformer != null)
                {
                    Container.Inject<T>(barInformer);
                    barInformer.Initialize(baseBuildingHintItem, CooldownManager);
                }
                return barInformer;
            }

            return Start(baseBuildingHintItem, gameObject);
        }

        /// <summary>
        /// Does nothing for untracked objects; otherwise disposes the informer and stops tracking
        /// it.
        /// </summary>
        public void DestroyInformer(GameObject gameObject)
        {
            if (currentInformers.ContainsKey(gameObject))
            {
                currentInformers[gameObject].Dispose();
                currentInformers.Remove(gameObject);
            }
        }

        public void DestroyInformer<T>(GameObject gameObject) where T : BaseBuildingHintInformer
        {
            // Removes the entry only when the tracked informer is a T or derives from it, so
            // callers can drop one kind of hint without touching another.
            if (currentInformers.ContainsKey(gameObject) && currentInformers[gameObject] is T)
            {
                currentInformers[gameObject].Dispose();
                currentInformers.Remove(gameObject);
            }
        }

        /// <summary>
        /// With animation
        /// </summary>
        public void DestroyInformerWithHide(GameObject gameObject)
        {
            TweenAlpha tween = null;
            if (currentInformers.ContainsKey(gameObject))
            {
                BaseBuildingHintInformer informer = currentInformers[gameObject];

                // The entry stays tracked while the fade runs and is disposed only when the tween
                // finishes.
                tween = TweenAlpha.Begin(informer.gameObject, 1f, 0f, 0f);
                tween.onFinished.Add(new EventDelegate(() =>
                {
                    // Checked again because the entry may already have been removed while the
                    // tween was running.
                    if (currentInformers.ContainsKey(gameObject))
                    {
                        currentInformers[gameObject].Dispose();
                        currentInformers.Remove(gameObject);
                    }
                }));
            }
        }

        /// <summary>
        /// Disposes every non-null informer, then empties the map; this also runs before each
        /// planet load.
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<GameObject, BaseBuildingHintInformer> progressBarInformer in currentInformers)
            {
                if (progressBarInformer.Value != null)
                {
                    progressBarInformer.Value.Dispose();
                }
            }
            currentInformers.Clear();
        }

        /// <summary>
        /// With animation
        /// </summary>
        public void HideAndClear()
        {
            TweenAlpha tween = null;
            foreach (KeyValuePair<GameObject, BaseBuildingHintInformer> progressBarInformer in currentInformers)
            {
                // Fades every informer except HPTooltipInformer ones, but only the last tween
                // started gets the finish handler.
                if (!(progressBarInformer.Value is HPTooltipInformer))
                    tween = TweenAlpha.Begin(progressBarInformer.Value.gameObject, 1f, 0f, 0f);
            }
            if (tween != null)
            {
                // When that tween ends, every non-HP informer tracked at that moment is disposed.
                // Keys are collected first because removing from a Dictionary inside its own
                // foreach throws InvalidOperationException. If no informer qualified, tween stays
                // null and nothing is removed.
                tween.onFinished.Add(new EventDelegate(() =>
                {
                    List<GameObject> objectsToRemove = new List<GameObject>();
                    foreach (KeyValuePair<GameObject, BaseBuildingHintInformer> progressBarInformer in currentInformers)
                    {
                        if (!(progressBarInformer.Value is HPTooltipInformer))
                        {
                            progressBarInformer.Value.Dispose();
                            objectsToRemove.Add(progressBarInformer.Key);
                        }
                    }

                    foreach (GameObject objectToRemove in objectsToRemove)
                    {
                        currentInformers.Remove(objectToRemove);
                    }
                }));
            }
        }
        #endregion IHintsController Implementation
    }

    /// <summary>
    /// Data for HPTooltipInformer; HideAndClear leaves informers of that type in place.
    /// </summary>
    public class HPTooltipItem : BaseBuildingHintItem
    {
        public float pct;
        public float lvl;
        public bool isEnemy;
    }

    /// <summary>
    /// Derives from HPTooltipItem but maps to its own prefab and IslandHpTooltipInformer, because
    /// lookups use the exact runtime type.
    /// </summary>
    public class IslandHPTooltipItem : HPTooltipItem
    {
    }

    /// <summary>
    /// Mapped to ProductionTooltipInformer and the ProductionTooltip prefab.
    /// </summary>
    public class ProductionTooltipItem : BaseBuildingHintItem
    {
        public bool IsFull { get; set; }
        public string Sprite { get; set; }
        public ResourceType Resource { get; set; }
        public Action OnClick { get; set; }
    }

    /// <summary>
    /// Mapped to PBCoreInformer and its own prefab, not to the PBInformer of its base class.
    /// </summary>
    public class ProgressInformerCoreItem : ProgressInformerItem
    {
    }

    public class ProgressInformerItem : BaseBuildingHintItem
    {
        public float ElapsedTime { get; set; }
        public float Duration { get; set; }
    }

    /// <summary>
    /// Mapped to PBUnitInformer and the ProgressInformerUnit prefab.
    /// </summary>
    public class ProgressInformerUnitItem : ProgressInformerItem
    {
        public string UnitName { get; set; }
    }

    /// <summary>
    /// Mapped to StorageTooltipInformer and the StorageTooltip prefab.
    /// </summary>
    public class StorageTooltipItem : BaseBuildingHintItem
    {
        public ResourceType Resource { get; set; }
        public int count;
    }

    /// <summary>
    /// Mapped to UpgradeTooltipInformer and the UpgradeTooltip prefab.
    /// </summary>
    public class UpgradeTooltipItem : BaseBuildingHintItem
    {
        public Action OnClick { get; set; }
    }
}

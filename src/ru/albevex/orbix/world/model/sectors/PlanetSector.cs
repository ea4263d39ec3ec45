/*
 * Models one sector of the planet ring as a selectable object that keeps the sector's server ids
 * and builds its child visuals: terrain shape, front and back decorations, obstacle, building with
 * optional plate, a cover and a side shift. InitFromStructure must run first to fill the ids and
 * planet, then CreateChilds with the ring radius creates the visuals; later Change* calls rebuild
 * single parts. A building goes through prototype placement, confirmation by BuildBuilding (which
 * sends a CreateBuilding message), moves to other sectors and removal. CheckView compares the
 * sector with its neighbours to pick the cover pivot and side shift, and StartSectorTween rotates
 * the sector around the planet centre to the angle its Index implies.
 */
using System;
using Assets.Common.Extensions;
using generated.com.albevex.orbix.messages.structures;
using Assets.src.ru.albevex.orbix.world.effects;
using generated.com.albevex.orbix.messages.client;
using IoC;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.effects.NonBaseFX;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.utils;
using src.Interfaces;
using UnityEngine;

namespace ru.albevex.orbix.world.model.sectors
{
    public class PlanetSector : SelectedObj, IPlanetSector
    {
        protected byte id;
        protected byte type;
        protected byte form;
        /// <summary>
        /// The form actually shown; a building's terrain shape replaces form here while form keeps
        /// the sector's own shape for restoring later.
        /// </summary>
        protected byte realForm;
        protected byte frontDecorationId;
        protected byte backDecorationId;
        /// <summary>
        /// Zero means no obstacle for CreateChilds; DestroyObstacle sets it to -1.
        /// </summary>
        protected short obstacleId;
        /// <summary>
        /// CreateChilds loads a building only when this is zero or more.
        /// </summary>
        protected short buildingId;
        protected byte categoryId;
        protected byte buildingLevel;
        /// <summary>
        /// Ring radius that children are placed on; buildings, decorations and plates add their own
        /// offsets to it.
        /// </summary>
        protected int radius = Settings.ISLAND_BUILDING_RADIUS;

        protected GameObject shape;
        protected GameObject destroyedBuilding;
        protected GameObject plateBuilding;
        protected GameObject frontDecoration;
        protected GameObject backDecoration;
        protected GameObject constructionYard;

        protected IObstacle obstacle;
        protected IBuilding building;
        /// <summary>
        /// Created on the first CheckView that finds a town hall; later calls only switch its view.
        /// </summary>
        private Cover cover;
        /// <summary>
        /// Created the first time the left neighbour's type differs; afterwards only its sprite and
        /// visibility change.
        /// </summary>
        private SectorShift sectorShift;

        /// <summary>
        /// Kept so StopArrowEffect can end the arrow started for the current prototype.
        /// </summary>
        private IBaseFX prototypeArrowEffect;
        private bool isSwapping;

        public PlanetSector()
        {
        }

        #region [IoC.Inject]

        [Inject]
        public IBuildingFactory BuildingFactory
        {
            protected get;
            set;
        }

        [Inject]
        public IGamePrefabManager PrefabManager
        {
            protected get;
            set;
        }

        [Inject]
        public IGameDataManager DataManager
        {
            protected get;
            set;
        }

        [Inject]
        public IConnection MainConnection
        {
            protected get;
            set;
        }

        [Inject]
        public IBuilderManager BuilderManager
        {
            protected get;
            set;
        }

        [Inject]
        public IGameManager GameManager
        {
            protected get;
            set;
        }

        #endregion [IoC.Inject]

        public Action OnSectorSwapStart { get; set; }
        public Action OnSectorSwapEnd { get; set; }

        #region Initialization

        public float GetAngle()
        {
            return Planet.GetTransformAngle(transform) * Mathf.Deg2Rad;
        }

        public bool IsInMoveMode { get; private set; }

        public int Index
        {
            get;
            set;
        }

        #endregion

        public IUserPlanet Planet { get; protected set; }

        public bool IsPrototype { get; set; }

        public bool IsConstructionYard { get; set; }

        public bool IsSwapping
        {
            get { return isSwapping; }
            set
            {
                // Events fire only on a real change, so assigning the same value twice stays
                // silent.
                if (isSwapping != value)
                {
                    if (value)
                    {
                        OnSectorSwapStart.TryCall();
                    }
                    else
                    {
                        OnSectorSwapEnd.TryCall();
                    }
                }
                isSwapping = value;
            }
        }

        protected override void Start()
        {
            // base.Start already creates the appearance and injects; the second Inject repeats the
            // injection.
            base.Start();
            // inject required
            this.Inject();
        }

        public void InitFromStructure(Sector sector, IUserPlanet planet)
        {
            Planet = planet;
            id = sector.id;
            type = sector.type;
            form = sector.form;
            // Starts equal to form; CreateBuilding may later replace it with the building's
            // terrain shape.
            realForm = form;
            buildingId = sector.buildingId;
            categoryId = sector.categoryId;
            buildingLevel = sector.buildingLevel;
            frontDecorationId = sector.frontDecoration;
            backDecorationId = sector.backDecoration;
            obstacleId = sector.obstacle;
            // Runs before Start, so CreateAppearance injects the services itself when they are
            // still missing.
            CreateAppearance();
        }

        public void InitResourceCollector(ResourceCollector collector)
        {
            // The cast throws when the current building is not a ProductionBuilding.
            var building = (ProductionBuilding) this.building;
            // Elapsed time from the collector's last update to login, e.g. login 1000 and
            // lastUpdate 940 give 60.
            var lastUpdate = (GameManager.GetLoginTime() - collector.lastUpdate);
            building.SetCollectedResourceAtPastTime(collector.quantity, lastUpdate);
        }

        public virtual void ChangeType(int typeId)
        {
            // The byte cast keeps only the low 8 bits, so 300 would become 44.
            type = (byte)typeId;

            this.GetComponent<SpriteRenderer>().sprite = PrefabManager.GetSector(typeId).GetComponent<SpriteRenderer>().sprite;

            // With a building the shape is left alone, because the building may impose its own
            // terrain shape.
            if (building == null)
            {
                CreateShape(form);
            }
            if (plateBuilding != null)
            {
                // Keeps the plate sprite matched to the sector type, since CreatePlate always
                // starts from the same plate.
                plateBuilding.GetComponent<SpriteRenderer>().sprite = PrefabManager.GetPlate(type).GetComponent<SpriteRenderer>().sprite;
            }
        }

        public void ChangeFrontDecoration(int typeId)
        {
            frontDecorationId = (byte)typeId;
            CreateFrontDecoration();
        }

        public void ChangeBackDecoration(int typeId)
        {
            backDecorationId = (byte)typeId;
            CreateBackDecoration();
        }

        public void ChangeObstacle(int typeId)
        {
            obstacleId = (short)typeId;
            CreateObstacle();
        }

        public void ChangeForm(int typeId)
        {
            // Form changes are ignored while a building stands here.
            if (building == null)
            {
                form = (byte)typeId;
                CreateShape(form);
            }
        }

        public void SetRadius(int radius)
        {
            this.radius = radius;
        }

        public void CreateChilds(int radius)
        {
            SetRadius(radius);
            // Appends the id to the object name, e.g. "Sector" with id 3 becomes "Sector3".
            this.name += id;
            // A loaded building sets its own shape, and back decorations are only created on empty
            // sectors, matching CreateBuilding clearing them.
            if (buildingId >= 0)
            {
                LoadBuilding();
            }
            else
            {
                CreateShape(form);
                if (backDecorationId != default(byte))
                    CreateBackDecoration();
            }
            // Compared with 0, so any other id, including -1, goes to CreateObstacle, which
            // creates nothing when no prefab exists.
            if (obstacleId != default(byte))
            {
                CreateObstacle();
            }
            if (frontDecorationId != default(byte))
            {
                CreateFrontDecoration();
            }
        }

        private void CreateFrontDecoration()
        {
            // Removing the old object first keeps at most one front decoration per sector.
            if (frontDecoration != null)
            {
                Destroy(frontDecoration);
                frontDecoration = null;
            }

            var prefab = PrefabManager.GetFrontDecor(frontDecorationId);
            // Without a prefab for the id the sector ends up with no front decoration.
            if (prefab != null)
            {
                var go = Instantiate(prefab);
                go.transform.parent = gameObject.transform;
                PlanetHelper.ApplyRotation(go, GetAngle(), radius + Settings.BUILDING_RADIUS_OFFSET);
                // Position and scale are set after ApplyRotation, so these values win over any it
                // set.
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                frontDecoration = go;
            }
        }

        private void CreateBackDecoration()
        {
            // Same replace-then-create pattern as the front decoration.
            if (backDecoration != null)
            {
                Destroy(backDecoration);
                backDecoration = null;
            }

            var prefab = PrefabManager.GetBackDecor(backDecorationId);
            if (prefab != null)
            {
                var go = Instantiate(prefab);
                go.transform.parent = gameObject.transform;
                PlanetHelper.ApplyRotation(go, GetAngle(), radius + Settings.BUILDING_RADIUS_OFFSET);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                backDecoration = go;
            }
        }

        public void UpdateBuilding()
        {
            // Only the old view is destroyed; the building model stays and gets the new view
            // below.
            RemoveBuildingView();
            GameObject prefab;
            // Clan castles look up the prefab one level higher, e.g. level 2 uses the level 3
            // prefab.
            if (BuildingType.buildings[building.GetBuildingTypeId()] == BuildingType.ClanCastle)
            {
                prefab = PrefabManager.GetBuilding(building.GetBuildingTypeId(), GetBuildingLevel() + 1);
            }
            else
            {
                prefab = PrefabManager.GetBuilding(building.GetBuildingTypeId(), GetBuildingLevel());
            }
            // Falls back to loading the view from Resources by the building's own view path.
            if (prefab == null)
            {
                prefab = Resources.Load<GameObject>(building.GetViewPath());
            }
            var go = prefab.InstantiateInParent(building.GetTransform());
            building.View = go;
            TryCreateUpgradeFence();
        }

        private void TryCreateUpgradeFence()
        {
            // Level 0 buildings never get the upgrade fence.
            if (building.GetLevel() == 0)
            {
                return;
            }
            // The fence is shown only on the sector the builder manager currently holds.
            bool isSelectedBuilding = ReferenceEquals(BuilderManager.Sector, this);
            if (isSelectedBuilding && (building != null))
            {
                var fx = EffectFactory.CreateEffect<UpgradeFenceEffect>(building.View);
                fx.SectorObject = GetActiveSectorObject();
                fx.Play();
            }
        }

        private void LoadBuilding()
        {
            try
            {
                // The unique id combines building id and category, as PlanetHelper builds it.
                CreateBuilding(PlanetHelper.GetUniqueBuildingId(buildingId, categoryId), GetBuildingLevel(), true);
            }
            catch (Exception)
            {
                // Any failure is logged with the ids and level and swallowed, so loading goes on
                // with the remaining children.
                Debug.LogErrorFormat("buildingId = {0},categoryId = {1} , lvl = {2}", buildingId, categoryId,
                    GetBuildingLevel());
            }
        }

        public void CreateBuilding(int uniqueId, int level, bool isLoad = false)
        {
            // Reset first so a building without terrain shape shows the sector's own form.
            realForm = form;
            // The factory receives this sector, so the building knows its owner before it is
            // positioned.
            building = BuildingFactory.CreateBuilding(uniqueId, level, this);
            TryCreateUpgradeFence();
            building.SetPosition(GetAngle(), radius + Settings.BUILDING_RADIUS_OFFSET, gameObject.transform);
            if (building.HasPlate())
            {
                CreatePlate(GetAngle(), radius);
            }
            if (building.GetTerrainShape() != TerrainShape.None)
            {
                // realForm records the imposed shape while form keeps the original for
                // DestroyPrototype and MoveBuilding.
                realForm = (byte)building.GetTerrainShape();
                CreateShape((byte)building.GetTerrainShape());
            }
            // A building clears the back decoration by switching it to id 0.
            if (backDecorationId != default(byte))
                ChangeBackDecoration(default(byte));

            // During loading the planet-wide view refresh is skipped; other callers refresh
            // neighbours at once.
            if (!isLoad)
                Planet.CheckViewSectors();
        }

        public void CreateConstructionYard()
        {
            // The flag is set before the yard object exists, so it holds even if instantiation
            // fails.
            IsConstructionYard = true;
            var prefab = PrefabManager.GetConstructionYard();
            var go = Instantiate(prefab);
            go.transform.parent = gameObject.transform;
            constructionYard = go;
            PlanetHelper.ApplyRotation(constructionYard, GetAngle(), radius + Settings.BUILDING_RADIUS_OFFSET);
        }

        public void CreateShape(byte shapeId)
        {
            // The previous shape is always removed; with no prefab for the new id the sector stays
            // without one.
            Destroy(shape);
            // The prefab is chosen by sector type and shape together.
            var prefab = PrefabManager.GetShape(PlanetHelper.GetUniqueShapeId(type, shapeId));
            if (prefab != null)
            {
                shape = Instantiate(prefab);
                shape.transform.parent = gameObject.transform;
                // Shapes sit on the plain radius, without the building offset.
                PlanetHelper.ApplyRotation(shape, GetAngle(), radius);
            }
        }

        private void CreateObstacle()
        {
            if (obstacle != null)
            {
                // An existing obstacle is destroyed first so only one exists.
                Destroy(obstacle.GetGameObject());
                obstacle = null;
            }

            short id = obstacleId;
            var prefub = PrefabManager.GetObstacle(id);
            if (prefub != null)
            {
                // The factory builds the Obstacle component on a fresh prefab copy, whose view is
                // that same object.
                obstacle = MonoBehaviourFactory.Build(() =>
                {
                    var go = Instantiate(prefub);
                    go.transform.parent = gameObject.transform;
                    PlanetHelper.ApplyRotation(go, GetAngle(), radius + Settings.BUILDING_RADIUS_OFFSET);
                    var item = go.AddComponent<Obstacle>();
                    item.View = go;
                    return item;
                });
                // Initialized with the id and this sector after it is built.
                obstacle.InitFromStructure(obstacleId, this);
            }
        }

        public void CheckView()
        {
            Cover.Pivot pivot = Cover.Pivot.None;
            // Index 0 is treated as the left neighbour and index 1 as the right.
            IPlanetSector[] sectors = Planet.GetNeighboringSectors(Index);
            // Pivot table for a built sector: both neighbours built gives Center, only left gives
            // Right, only right gives Left, neither gives Alone; an empty sector keeps None.
            if (GetBuilding() != null)
            {
                pivot = Cover.Pivot.Center;
                IBuilding left = sectors[0].GetBuilding();
                IBuilding right = sectors[1].GetBuilding();
                if (left != null)
                {
                    pivot = Cover.Pivot.Right;
                }
                if (right != null)
                {
                    pivot = Cover.Pivot.Left;
                }
                if (right != null && left != null)
                {
                    pivot = Cover.Pivot.Center;
                }
                if (right == null && left == null)
                {
                    pivot = Cover.Pivot.Alone;
                }
            }
            else
            {
                pivot = Cover.Pivot.None;
            }

            // Without a town hall the method stops here, so neither cover nor side shift is
            // created or updated.
            IBuilding town = Planet.GetBuilding(BuildingType.TownHall);
            if (town == null)
            {
                return;
            }

            // The town hall level selects which cover prefab is used.
            int baseLevel = town.GetLevel();
            if (cover == null)
            {
                var coverPrefab = PrefabManager.GetCover(baseLevel);
                var go = Instantiate(coverPrefab);
                cover = go.GetComponent<Cover>();
                cover.transform.parent = gameObject.transform;
                cover.transform.localPosition = new Vector3(0, Settings.COVER_RADIUS_OFFSET, 0);
                cover.transform.localRotation = Quaternion.identity;
                cover.ChackView(pivot, null);
            }
            else
            {
                // The prefab's Cover is passed to ChackView, which switches the existing cover.
                var go = PrefabManager.GetCover(baseLevel);
                var newCover = go.GetComponent<Cover>();
                cover.ChackView(pivot, newCover);
            }

            // The side shift is driven by the left neighbour only; e.g. this type 1 with left type
            // 2 shows the shift for type 2.
            if (sectors[0].GetTypeId() != GetTypeId())
            {
                var coverPrefab = PrefabManager.GetSectorShift(sectors[0].GetTypeId());
                if (sectorShift == null)
                {
                    var go = Instantiate(coverPrefab);
                    sectorShift = go.GetComponent<SectorShift>();
                    sectorShift.transform.parent = gameObject.transform;
                    sectorShift.transform.localPosition = new Vector3(0, Settings.COVER_RADIUS_OFFSET, 0);
                    sectorShift.transform.localRotation = Quaternion.identity;
                }
                else
                {
                    sectorShift.bg.sprite = coverPrefab.GetComponent<SectorShift>().bg.sprite;
                    sectorShift.bg.enabled = true;
                }
            }
            else
            {
                if (sectorShift != null)
                {
                    // Same type on the left hides the shift instead of destroying it.
                    sectorShift.bg.enabled = false;
                }
            }
        }

        public virtual void CreatePlate(float angle, int radius)
        {
            // Always created from the same plate id; ChangeType swaps its sprite to the plate of
            // the current type.
            plateBuilding = Instantiate(PrefabManager.GetPlate(6));
            plateBuilding.transform.parent = gameObject.transform;
            PlanetHelper.ApplyRotation(plateBuilding, angle, radius + Settings.PLATE_RADIUS_OFFSET);
        }

        public void DestroyPrototype()
        {
            // Removes the prototype's view and plate before clearing the flag and arrow.
            DestroyViewBuilding();
            IsPrototype = false;
            StopArrowEffect();
            // Restores the sector's own form, undoing any terrain shape the prototype set.
            CreateShape(form);
        }

        public void DestroyConstructionYard()
        {
            IsConstructionYard = false;
            if (constructionYard != null)
            {
                // The reference is not cleared, so a repeated call destroys the same object again.
                Destroy(constructionYard);
            }
        }

        public IBuilding BuildBuilding()
        {
            // Read before DestroyPrototype, which sets building to null.
            int uniqueId = building.GetId();
            if (IsPrototype)
            {
                DestroyPrototype();
            }
            // The server gets the building and category ids split out of the unique id.
            MainConnection.SendMessage(
                new CreateBuilding()
                {
                    sectorId = GetId(),
                    layer = (byte) GetSectorLayerType(),
                    buildingId = PlanetHelper.GetBuildingIdByUniqueId(uniqueId),
                    categoryId = PlanetHelper.GetCategoryByUniqueId(uniqueId)
                });
            // The confirmed building is recreated locally at level 0 and returned.
            CreateBuilding(uniqueId, 0);
            return building;
        }

        public void CreateBuildingPrototype(int uniqueId, int lvl = 1)
        {
            IsPrototype = true;
            // Prototypes are built like real ones, so shape, plate and view match what a placed
            // building would show.
            CreateBuilding(uniqueId, lvl);
            CreatArrowEffect(building.View);
            var db = this.GetBuilding() as DefenseBuilding;
            // The range effect is only shown for defense buildings with a non-zero level in the
            // Ready state.
            if ((db != null) && (db.GetLevel() != 0) && (db.GetState() == BuildingState.Ready))
                db.CreateRangeEffect();
        }
        
        public void CreatArrowEffect(GameObject parent)
        {
            this.prototypeArrowEffect = EffectFactory.CreateEffect<BuildingPrototypeArrowEffect>(parent);
            this.prototypeArrowEffect.Play();
        }

        public void StopArrowEffect()
        {
            // A call with no arrow created does nothing.
            if (prototypeArrowEffect != null)
            {
                prototypeArrowEffect.Stop();
            }
        }

        public IBuilding ForceBuildBuilding()
        {
            // Keeps the current building, clears the prototype flag and arrow, and sends no server
            // message.
            Debug.LogError("ForceBuildBuilding");
            IsPrototype = false;
            StopArrowEffect();
            return building;
        }

        public void DestroyViewBuilding()
        {
            // Expects a building; removes its object and the plate, then clears the reference.
            Destroy(building.GetGameObject());
            Destroy(plateBuilding);
            building = null;
        }

        public void RemoveBuildingForEditMode()
        {
            // Clan castles and town halls are never removed here.
            if (building == null || building is ClanCastleBuillding || building is TownhallBuilding) { return; }
            var storage = building as StorageBuilding;
            if (storage != null)
            {
                var profilesManager = Planet.GetProfileManager();
                // Only the first resource with non-zero capacity is handled, e.g. a storage
                // holding 120 of it lowers that resource by 120.
                ResourcePair<int> storageCapacity = storage.GetStorageCapacity().GetFirstNonZero();
                var resourceType = storageCapacity.Resource;
                profilesManager.ChangeResourceValue(resourceType, -(int)storage.GetStoredAmount(resourceType), false);
                // The storage's capacity is passed on so the profile's capacity can follow the
                // removal.
                profilesManager.ChangeCapacityValue(storage.GetStorageCapacity());
            }
            Planet.RemoveBuilding(building);
            DestroyViewBuilding();
            // Listeners on the town hall level event are notified after removal.
            Planet.GetProfileManager().Townhall.OnTownHallLevelChanged.TryCall();
        }

        private void RemoveBuildingView()
        {
            if (building != null)
            {
                // Only the view is destroyed; the building reference stays for UpdateBuilding.
                Destroy(building.View);
            }
        }

        #region ObstacleAction

        public void DestroyObstacle()
        {
            // добавили компонент для эффекта затенения здания.
            obstacle.GetGameObject().AddComponent<ObstacleShading>();
            // The obstacle object itself is kept; the reference is cleared and the id set to -1,
            // so IsReadyForNewBuilding no longer sees an obstacle.
            obstacle = null;
            obstacleId = -1;
        }

        #endregion

        public void MoveBuilding(IPlanetSector newSector)
        {
            if (IsPrototype)
            {
                // A prototype is recreated on the target with the same unique id at the default
                // level, then removed here.
                newSector.CreateBuildingPrototype(building.GetId());
                DestroyPrototype();
            }
            else
            {
                // The target is put in move mode before it receives the building.
                newSector.StartBuildingMove();

                // The building first learns its new sector, then the target stores it and it is
                // positioned at the target's angle and radius.
                building.ChangeSector(newSector);
                newSector.SetBuilding(building);
                building.SetPosition(newSector.GetAngle(), newSector.GetRadius() + Settings.BUILDING_RADIUS_OFFSET, newSector.GetTransform());
                if (newSector.GetBuilding().GetTerrainShape() != TerrainShape.None)
                {
                    newSector.CreateShape((byte)newSector.GetBuilding().GetTerrainShape());
                }
                // This sector's plate is destroyed and a new one is made on the target when the
                // building needs it.
                Destroy(plateBuilding);
                if (newSector.GetBuilding().HasPlate())
                {
                    newSector.CreatePlate(newSector.GetAngle(), newSector.GetRadius());
                }
                Destroy(destroyedBuilding);
                building = null;

                // The empty sector gets its own form back.
                CreateShape(form);
                StopBuildingMove();
            }

            // Neighbouring covers change after any move, so all sectors are refreshed.
            Planet.CheckViewSectors();
        }

        private int GetBuildingLevel()
        {
            // A live building's level wins; otherwise the level read from the structure is used.
            return building != null ? building.GetLevel() : buildingLevel;
        }

        public bool IsReadyForNewBuilding()
        {
            // Free means no building, no obstacle and the sector is available.
            return building == null && obstacle == null && GetAvailability();
        }

        public void StartBuildingMove()
        {
            IsInMoveMode = true;
        }

        public void StopBuildingMove()
        {
            IsInMoveMode = false;
        }

        #region IPlanetSector

        public override SectorLayerType GetSectorLayerType()
        {
            return SectorLayerType.Sector;
        }

        #region IPlanetSector

        public byte GetForm()
        {
            // Reports 0 when no shape object is present.
            return shape != null ? form : default(byte);
        }

        public int GetRealForm()
        {
            return realForm;
        }

        public byte GetFrontDecoration()
        {
            return frontDecorationId;
        }

        public byte GetBackDecoration()
        {
            return backDecorationId;
        }

        public short GetObstacleId()
        {
            return obstacleId;
        }

        public virtual byte GetTypeId()
        {
            return type;
        }

        #endregion

        public IBuilding GetBuilding()
        {
            return building;
        }

        public IObstacle GetObstacle()
        {
            return obstacle;
        }

        public byte GetId()
        {
            return id;
        }

        public int GetRadius()
        {
            return radius;
        }

        public ActiveSectorObject GetActiveSectorObject()
        {
            if (building != null)
            {
                // Buildings win over obstacles; the as-cast gives null for objects that are not
                // ActiveSectorObject.
                return building as ActiveSectorObject;
            }
            return obstacle as ActiveSectorObject;
        }

        public bool HasBuilding()
        {
            return building != null;
        }

        public void SetBuilding(IBuilding building)
        {
            // Sets only the reference; the caller handles positioning and visuals, as MoveBuilding
            // does.
            this.building = building;
        }

        public void DestroyedBuilding()
        {
            // Does nothing for empty sectors or buildings already marked destroyed.
            if (building == null || building.IsDestroyed) return;

            var prefab = PrefabManager.GetOtherDecor(6);
            var go = Instantiate(prefab);
            // The wreck takes the building's world position and rotation before the building
            // object is destroyed.
            destroyedBuilding = go;
            go.transform.parent = gameObject.transform;
            go.transform.position = building.GetGameObject().transform.position;
            go.transform.rotation = building.GetGameObject().transform.rotation;

            Destroy(plateBuilding);

            Destroy(building.GetGameObject());
            building = null;

            SoundManager.PlayOnce(SoundTrigger.Building_Destroy, true);
            // The explosion comes from a pool, so its scale is reset before playing.
            var effect = EffectFactory.CreateEffectFromPool<BuildingExplosionEffect>(go);
            effect.transform.localScale = Vector3.one;
            effect.Play();
        }

        public void RemoveDestroyedBuilding()
        {
            // The reference is kept after destruction.
            if (destroyedBuilding != null) Destroy(destroyedBuilding);

        }

        #endregion
        public override IPlanetSector GetPlanetSector()
        {
            return this;
        }

        #region IDragableObject

        public override bool IsDragging()
        {
            // Surface sectors can be dragged; UndergroundSector returns false.
            return true;
        }
        public virtual void LiftSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Sector_Pull, true);
        }
        public virtual void PutDownSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Sector_Stand, true);

        }

        #endregion

        public bool IsMoving { get; set; }
        public virtual IPlanetSector GetLeftSector()
        {
            // Left is Index + 1 and right is Index - 1, each passed through Planet.NormalizeIndex.
            return Planet.GetSector(Planet.NormalizeIndex(Index + 1));
        }

        public virtual IPlanetSector GetRightSector()
        {
            return Planet.GetSector(Planet.NormalizeIndex(Index - 1));
        }


        protected override void SelectSound()
        {
            // Selecting a sector plays the sound of its building or obstacle, or the empty-sector
            // sound.
            ActiveSectorObject obj = GetActiveSectorObject();
            if (obj != null)
            {
                obj.PlaySelectSound();
            }
            else
            {
                PlayEmptySectorSound();
            }
        }

        protected virtual void PlayEmptySectorSound()
        {
           SoundManager.PlayOnce(SoundTrigger.Sector_Select, true);

        }

        public void StartSectorTween()
        {
            // Stops a running tween so only one rotation drives the sector.
            StopAllCoroutines();
            IsMoving = true;
            var curAngle = Planet.GetTransformAngle(GetTransform());
            // The target angle is Index times the angle per sector, taken relative to the current
            // angle.
            var newAngle = (float)Index * Planet.GetSectorCenterAngle() - curAngle;
            newAngle = newAngle.NormalizeAngle();
            // After NormalizeAngle, values above 180 are reduced by 360, so a delta of 300 becomes
            // -60 and the sector turns 60 degrees the other way.
            if (newAngle > 180f)
            {
                newAngle -= 360f;
            }
            StartCoroutine(SectorTween(newAngle));
        }

        private System.Collections.IEnumerator SectorTween(float deltaAngle)
        {
            var sign = Mathf.Sign(deltaAngle);
            var total = Mathf.Abs(deltaAngle);
            while (total > 0)
            {
                // Turns about 40 degrees per second, scaled by the smoothed frame time.
                var step = Time.smoothDeltaTime * 40f;
                var oldTotal = total;
                total -= step;
                // The last step is clipped, e.g. 0.5 left with a 0.66 step rotates only 0.5, so
                // the total rotation equals the delta.
                if (total < 0)
                {
                    step = oldTotal;
                    total = 0;
                }
                transform.RotateAround(Planet.GetCenter() , Vector3.forward, (sign * step)); 
                yield return new WaitForEndOfFrame();
            }
            // Reset only when the tween finishes.
            IsMoving = false;
        }
    }
}

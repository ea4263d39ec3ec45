/*
 * Manages a ring-shaped planet whose ground sectors, islands and underground sectors sit at equal
 * angular steps around a centre, each stored by an index computed from its world angle. The Init*
 * methods turn a server planet structure into scene objects. InitSectors must run first, because
 * it sets sectorsCount, and NormalizeIndex, GetSectorIndex and every angle step divide by that
 * count. The sector dictionaries and the buildings registry are the shared state that selection,
 * swapping, camp limits, prototypes, targeting and loot queries read and change. Island slots may
 * hold null values for empty positions, so most island lookups check for null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using Random = UnityEngine.Random;
using ru.albevex.orbix.world.common;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.model.buildings;
using Albevex.Serialization;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.units;
using src.Interfaces;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.actions;
using generated.com.albevex.orbix.clan.structures;
using ru.albevex.orbix.external;
using ru.albevex.orbix.unils.extensions;
using Assets.src.ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.unils;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.network;
using IoC;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.messages.client;
using ru.albevex.orbix.world.model;
using PlanetStructure = generated.com.albevex.orbix.messages.structures.Planet;

namespace ru.albevex.orbix.world.model
{
    public abstract class BasePlanet : CustomMonoBehaviour, IUserPlanet
    {
	    /// <summary>
	    /// Set once in the constructor from the running countPlanet value, so two planets never get
	    /// the same id, even after one has been finalized.
	    /// </summary>
	    private readonly int instanceId;
	    
		public int GetInstanceId()
		{
			return instanceId;
		}
		
		/// <summary>
		/// Builds one text entry per live planet, for example "(id = 3, X) (id = 4, Y) ", using
		/// each planet's id and runtime type name.
		/// </summary>
		string GetPlanetHistoryMask()
		{
			string history = string.Empty;
			foreach (var id in planetHistoryMask)
			{
				history += string.Format("(id = {0}, {1}) ", id.Key, id.Value);
			}
			return history;
		}

		/// <summary>
		/// countPlanet only ever grows and gives the id, while countInstance falls again in the
		/// finalizer and so tracks how many planets are currently alive.
		/// </summary>
		public BasePlanet() : base()
		{
			countInstance++;
			countPlanet++;
			instanceId = countPlanet;
			planetHistoryMask.Add(instanceId, GetType().Name);
		}

		/// <summary>
		/// Takes this instance's id out of the shared history mask when the garbage collector
		/// finalizes the object.
		/// </summary>
		~BasePlanet()
		{
			countInstance--;
			planetHistoryMask.Remove(instanceId);
		}
		

        /// <summary>
        /// Shared by every planet subclass. The static counters and mask live for the whole
        /// process, not for one scene.
        /// </summary>
        private static int countInstance = 0;
        private static int countPlanet = 0;
		/// <summary>
		/// Maps each live planet's instanceId to its runtime type name. The constructor adds
		/// entries and the finalizer removes them.
		/// </summary>
		private static Dictionary<int, string> planetHistoryMask = new Dictionary<int, string>();

        public abstract void CreateFromStructure(PlanetStructure planet, ClanMemberWraperStructure clan);

        public abstract IProfileManager GetProfileManager();

        public void OnDestroy()
        {
        }

        [Inject]
        public IGameManager GameManager { protected get; set; }

        [Inject]
        public IMonoBehaviourFactory MonoBehaviourFactory { protected get; set; }


        [Inject]
        public ISectorUIManager SectorUiManager { protected get; set; }

        [Inject]
        public IGamePrefabManager PrefabManager { protected get; set; }

        [Inject]
        public IBuilderManager BuilderManager { protected get; set; }

        [Inject]
        public IConnection MainConnection { protected get; set; }

        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public IActionManager ActionManager { protected get; set; }

        [Inject]
        public IBattleStats BattleStats { get; set; }

        [Inject]
        public IAttackManager AttackManager { get; set; }

        [Inject]
        public ITargetManager TargetManager { get; set; }         
       
        [Inject]
        public ISpawnUnitManager SpawnUnitManager { get; set; }
      
        [Inject]
        public ISoundManager SoundManager { get; set; }

        [Inject]
        public IProfiles Profiles { protected get; set; }

        [Inject]
        public IBattleDeckManager BattleDeckManager { protected get; set; }

        [Inject]
        public IEnvironmentManager EnvironmentManager { protected get; set; }

		[Inject]
		public IPvpStreamManager PvpStreamManager { protected get; set; }

		
        #region Limits
        public float CampAngleL { get; set; }
        public float CampAngleR { get; set; }
        #endregion Limits

        public bool IsIslandPrototype { get; protected set; }

        public ICore Core { get; protected set; }          
        public IShieldController ShieldController { get; protected set; }
        public bool IsAllSectorsAvailable { get; protected set; }
        public ISelectedObj SelectedSector { get; private set; }

        /// <summary>
        /// Registry of completed buildings, grouped by type. Level-0 buildings under construction
        /// join it only through OnBuildFinished or the force-build paths.
        /// </summary>
        protected readonly Dictionary<BuildingType, List<IBuilding>> buildings = new Dictionary<BuildingType, List<IBuilding>>();

        /// <summary>
        /// Keys are ring indexes from GetSectorIndex, not server ids. The islands and
        /// undergroundSectors maps keep a key with a null value for each empty slot.
        /// </summary>
        protected readonly Dictionary<int, PlanetSector> sectors = new Dictionary<int, PlanetSector>();
        protected readonly Dictionary<int, PlanetSector> islands = new Dictionary<int, PlanetSector>();
        protected readonly Dictionary<int, PlanetSector> undergroundSectors = new Dictionary<int, PlanetSector>();
        protected readonly Dictionary<int, PlanetUndergroundSource> undergroundSources = new Dictionary<int, PlanetUndergroundSource>();
        private int            bossId;       
        /// <summary>
        /// Caches the container GameObjects created by GetParent, keyed by their name.
        /// </summary>
        protected readonly Dictionary<string, GameObject> parentBuffer = new Dictionary<string, GameObject>();

        public int GetBossId()
        {
            return bossId;
        }       

        public void AddBuilding(BuildingType type, IBuilding building)
        {
            if (!buildings.ContainsKey(type))
                buildings[type] = new List<IBuilding>();
            
            buildings[type].Add(building);            
        }

        public IBuilding GetBuilding(BuildingType buildingType)
        {
            if (buildings.ContainsKey(buildingType))
            {
                return buildings[buildingType].FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Only x and y of the zero vector are kept. SetCenter changes this together with the
        /// transform position.
        /// </summary>
        Vector2 center = new Vector3(0, 0, 0);

        protected int sectorsCount;
        protected CampLimitsManager campLimitsManager;
        int sectorsAvailable;

        /// <summary>
        /// Overwritten by InitIslands with the type of the last non-null island it reads, and
        /// passed to island prototypes.
        /// </summary>
        protected int islandType = 1;
        /// <summary>
        /// Filled by SetNewSourcePositions and read only by the parameterless
        /// InitUndergroundSource, so the setter has to be called first.
        /// </summary>
        private byte[] newSourcePositions;
        
        /// <summary>
        /// Built by InitNearestSectors. For each index it lists every ring index in order of
        /// distance, alternating left then right.
        /// </summary>
        private Dictionary<int, List<int>> nearestSectors;

        public int IslandType
        {
            get { return islandType; }
        }

        public void SetNewSourcePositions(byte[] points)
        {
            this.newSourcePositions = points;
        }

        public void TryBuyIsland()
        {
            this.ActionManager.RunAction<BuyIslandAction>();
        }

        /// <summary>
        /// Places a new underground sector prefab at currAngle (radians) on the underground radius
        /// and attaches a fresh UndergroundSector component, all inside the factory builder.
        /// </summary>
        protected UndergroundSector CreateEnptyUndergroundSector(GameObject uParent, float currAngle, int type)
        {
            UndergroundSector sector = MonoBehaviourFactory.Build<UndergroundSector>(() =>
            {
                GameObject objSector = (GameObject)Instantiate(PrefabManager.GetUndergroundSector(type));
                objSector.name = Settings.UNDERGROUND_SECTOR_NAME_PREFIX;
                objSector.transform.parent = uParent.transform;
                PlanetHelper.ApplyRotation(objSector, currAngle, Settings.UNDERGROUND_SECTORD_RADIUS);
                return objSector.AddComponent<UndergroundSector>();
            });

            return sector;
        }

        /// <summary>
        /// Returns one more than the highest id among the non-null islands, so with no islands the
        /// result is 0. A highest id of 255 wraps to 0 in the byte cast.
        /// </summary>
        public byte GetFirstFreeIslandId()
        {
            var maxIdIdxInRange = -1;
            foreach (var island in islands.Values)
            {
                if (island != null && maxIdIdxInRange < island.GetId())
                {
                    maxIdIdxInRange = island.GetId();
                }
            }
            return (byte)(maxIdIdxInRange + 1);
        }

        /// <summary>
        /// Walks clockwise in radians from 0, one sector step at a time, and stops at the first
        /// angle with no island. Multiplying by 57.29578 turns radians into degrees, and the +90
        /// matches the offset that GetSectorIndex subtracts. If every slot is taken, the loop ends
        /// after sectorsCount steps with -2π.
        /// </summary>
        private float GetFirstFreeAngleIsland()
        {
            var currAngle = 0f;
            
            for (int i = 0; i < GetSectorsCount(); ++i)
            {
                var island = GetIslandByAngle(currAngle * 57.29578f + 90f); 
                if(island == null) break;                
                currAngle = currAngle - 2 * Mathf.PI / sectorsCount;
            }
            return currAngle;
        }

        public IslandSector CreateEmptyIsland(GameObject islandParent, float currAngle, int type)
        {
            var sector = MonoBehaviourFactory.Build<IslandSector>(() =>
            {
                GameObject objSector = (GameObject)Instantiate(PrefabManager.GetIsland(type));
                objSector.name = Settings.ISLAND_NAME_PREFIX;
                objSector.transform.parent = islandParent.transform;
                PlanetHelper.ApplyRotation(objSector, currAngle, Settings.ISLAND_RADIUS);
                return objSector.GetComponent<IslandSector>();
            });

            return sector;
        }

        /// <summary>
        /// A currAngle of -1 means "choose one": the first free island angle is used. The island
        /// then takes the slot derived from its real world position, replacing whatever that slot
        /// held, and it becomes the selected object, which DestroyIslandPrototype and
        /// ConfirmNewIsland rely on.
        /// </summary>
        public IslandSector CreateIslandPrototype(float currAngle = -1)
        {
            GameObject islandParent = GetParent(Settings.PARENT_ISLANDS_NAME);
            currAngle = (currAngle == -1) ? GetFirstFreeAngleIsland() : currAngle;

            IslandSector island = CreateEmptyIsland(islandParent, currAngle, BattleDeckManager.GetIslandData().ViewPrefix);
            island.InitPrototypeIsland(this, islandType, Settings.ISLAND_BUILDING_RADIUS);

            var posit = new Vector2(island.transform.position.x, island.transform.position.y);
            float angle = posit.GetAngleByWorldPosition();

            int index = GetSectorIndex(angle);
            this.islands[index] = island;
            island.Index = index;

            CheckViewIslands();

            this.IsIslandPrototype = true;
            this.SetSelectedSector(island);
            return island;
        }

        /// <summary>
        /// Assumes SelectedSector is still the prototype island. Its slot is set to null rather
        /// than removed, so the key stays, and the slot index is read before the GameObject is
        /// destroyed.
        /// </summary>
        public void DestroyIslandPrototype()
        {            
            IsIslandPrototype = false;            
            this.islands[SelectedSector.GetPlanetSector().Index] = null;
            Destroy(SelectedSector.GetGameObject());

            CheckViewIslands();
        }

        public void ConfirmNewIsland()
        {            
            IsIslandPrototype = false;
            // The terrain id sent to the server is the id of the ground sector at the prototype
            // island's index, not an id of the island itself.
            var buyIslandMsg = new BuyIsland() { terrainId = GetSector(SelectedSector.GetPlanetSector().Index).GetId() };
            this.MainConnection.SendMessage(buyIslandMsg);
        }

        public int GetIslandsCount()
        {
            int count = 0;
            foreach (var i in islands.Values)
            {
                if (i != null)
                    count++;
            }
            return count;
        }

        public int GetUndergroundSectorsCount()
        {
            int count = 0;
            foreach (var i in undergroundSectors.Values)
            {
                if (i != null)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Each byte position is a sector index and each value is a source type. Positions holding
        /// 255 produce no source. Every created source starts with the timeLeft from the
        /// "maxSourceDurationS" common data value.
        /// </summary>
        public void InitUndergroundSource()
        {
            List<UndergroundSource> sources = new List<UndergroundSource>();
            for (int i = 0; i < newSourcePositions.Length; i++)
            {
                if (newSourcePositions[i] != 255)
                {
                    UndergroundSource source = new UndergroundSource();
                    source.timeLeft = (int)GameDataManager.GetCommonData("maxSourceDurationS");
                    source.sectorIndex = (byte)i;
                    source.type = newSourcePositions[i];
                    sources.Add(source);
                }
            }

            InitUndergroundSource(sources.ToArray());
        }

        #region Sector availability        

        /// <summary>
        /// newSectorsAvailable counts open sectors centred on index 0, and the stored value is the
        /// half-width. With 16 sectors and 5 open: sectorsAvailable = (5 - 1) / 2 = 2, and the
        /// limit angle = 2 * 2π / 16 + π / 16 = 5π/16 radians (56.25°), which is half of five 22.5°
        /// sectors.
        /// </summary>
        public void SetCampLimits(int newSectorsAvailable, bool withAnimation = false)
        {
            IsAllSectorsAvailable = newSectorsAvailable == sectorsCount;

            int oldPoints = sectorsAvailable;
            sectorsAvailable = (newSectorsAvailable - 1) / 2;
            float angle = ((sectorsAvailable) * 2 * Mathf.PI / sectorsCount) + Mathf.PI / (sectorsCount);

            if (!withAnimation)
            {
                if (campLimitsManager != null)
                {
                    campLimitsManager.SetCampLimits(angle);
                    this.SetAvailableSectors();

                }
            }
            else if(campLimitsManager != null)
            {
                // The animated path moves the limits only by the change in half-width, measured
                // from the previous sectorsAvailable. It unlocks sectors through
                // UnlockSectorsWithAnimation once the limit manager calls back.
                campLimitsManager.SetDeltaCampLimits(((sectorsAvailable - oldPoints) * 2 * Mathf.PI / sectorsCount), UnlockSectorsWithAnimation);
            }
        }
        /// <summary>
        /// When only some sectors are open, the indexes from -sectorsAvailable to +sectorsAvailable
        /// are made available. With 16 sectors and a half-width of 2, that is 14, 15, 0, 1 and 2.
        /// Only this branch records CampAngleL and CampAngleR, measured from the right axis by
        /// GetTransformAngle with direct 0.
        /// </summary>
        protected void SetAvailableSectors(bool withAnim = false)
        {
            if (IsAllSectorsAvailable)
            {
                foreach (var s in sectors.Values)
                {
                    s.SetAvailable(withAnim);                    
                }

                // campLimitsManager is used without a null check in this branch, so
                // SetAvailableSectors with every sector open needs CreateCampLimitsManager to have
                // run.
                campLimitsManager.DeActivateLimit();
            }
            else
            {
                for (int i = -sectorsAvailable; i < sectorsAvailable + 1; ++i)
                {
                    int idx = NormalizeIndex(i);
                    if (sectors.ContainsKey(idx))
                    {
                        sectors[idx].SetAvailable(withAnim);
                    }
                }
				if (campLimitsManager != null)
                {
	                CampAngleR = GetTransformAngle(campLimitsManager.rightLimit.transform, 0);
	                CampAngleL = GetTransformAngle(campLimitsManager.leftLimit.transform, 0);
                }
            }
        }

        private void UnlockSectorsWithAnimation()
        {
            SetAvailableSectors(true);
        }

        #endregion

        public IUndergroundSource GetUndergroundSource(int index)
        {
            if (undergroundSources.ContainsKey(index))
            {
                return undergroundSources[index];
            }
            return null;
        }

        /// <summary>
        /// Creates the named container lazily as a child of the planet, so sector, island and
        /// source objects sharing a name share one parent.
        /// </summary>
        public GameObject GetParent(string name)
        {
            if (parentBuffer.ContainsKey(name) == false)
            {
                var parentGO = new GameObject();
                parentGO.name = name;
                parentGO.transform.parent = this.transform;
                parentBuffer[name] = parentGO;                
                return parentGO;
            }
            else
            {
                return parentBuffer[name];
            }
        }

        /// <summary>
        /// Any layer other than Sector maps to islands.
        /// </summary>
        Dictionary<int, PlanetSector> GetSectorsOnLayer(SectorLayerType layerType)
        {
            if (layerType == SectorLayerType.Sector)
            {
                return sectors;
            }
            else
            {
                return islands;
            }
        }

        /// <summary>
        /// Exchanges s1 with whatever occupies the index on the same layer, which may be a null
        /// island slot. Both stored Index values follow the move. Reading leyer[index] throws if
        /// that key is absent.
        /// </summary>
        public void SwapSector(IPlanetSector s1, int index)
        {
            Dictionary<int, PlanetSector> leyer = GetSectorsOnLayer(s1.GetSectorLayerType());

            var s2 = leyer[index];
            leyer[s1.Index] = s2;
            leyer[index] = (PlanetSector)s1;

            int s1Idx = s1.Index;
            s1.Index = index;

            if (s2 != null)
            {
                s2.Index = s1Idx;
            }
        }

        /// <summary>
        /// Shifts each slot from s1's index toward s2's index one step against direction, then puts
        /// s1 into s2's old slot. With 16 sectors, s1 at 3, s2 at 5 and direction 1: slot 3 gets
        /// slot 4's occupant, slot 4 gets s2, and slot 5 gets s1.
        /// </summary>
        public bool SwapSectorsSequence(IPlanetSector s1, IPlanetSector s2, int direction, bool isTweening = false)
        {
            Dictionary<int, PlanetSector> layer = GetSectorsOnLayer(s1 != null ? s1.GetSectorLayerType() : s2.GetSectorLayerType());            

            int s2Index = s2.Index;
            int s1Index = s1.Index;

            // Each moved non-null occupant gets its new Index, the swap events and an angle
            // correction. s1 itself is only re-indexed here and is not rotated.
            for (int i = s1Index; i != s2Index; i = NormalizeIndex(i + direction))
            {
                int nextIndex = NormalizeIndex(i + direction);
                layer[i] = layer[nextIndex];
                SectorUiManager.OnSwapOtherSectorStart.TryCall<IPlanetSector>(layer[i]);
                if (layer[i] != null)
                {
                    layer[i].Index = i;
                    SectorUiManager.OnSwapOtherSectorEnd.TryCall<IPlanetSector>(layer[i]);
                    CorrectSectorAngle(layer[i], isTweening);
                }
            }

            layer[s2Index] = (PlanetSector)s1;
            s1.Index = s2Index;

            return false;
        }

        public void SetSelectedSector(float angle)
        {
            SetSelectedSector((ISelectedObj)GetSectorByAngle(angle));
        }

        /// <summary>
        /// Passing null clears the selection. Choosing the already-selected object toggles it off.
        /// A different object becomes SelectedSector only if it reports itself available, yet
        /// TrySetSelected(true) is still called on it, and that call's result is what gets
        /// returned.
        /// </summary>
        public bool SetSelectedSector(ISelectedObj sector)
        {
            bool isAllowedToOpen = false;

            if (sector == null)
            {
                if (SelectedSector != null)
                    isAllowedToOpen = SelectedSector.TrySetSelected(false);
                SelectedSector = null;
                return isAllowedToOpen;
            }

            if (SelectedSector != sector)
            {
                if (sector.GetAvailability())
                {
                    if (SelectedSector != null)
                        isAllowedToOpen = SelectedSector.TrySetSelected(false);
                    SelectedSector = sector;
                }

                isAllowedToOpen = sector.TrySetSelected(true);
            }
            else
            {
                isAllowedToOpen = SelectedSector.TrySetSelected(false);
                SelectedSector = null;
            }
            return isAllowedToOpen;
        }

        /// <summary>
        /// Uses the dictionary indexer, so a position whose index has no ground sector throws
        /// instead of returning null.
        /// </summary>
        public PlanetSector GetSectorByWorldPosition(Vector2 worldPosition)
        {
            var angle = worldPosition.GetAngleByWorldPosition();
            var index = GetSectorIndex(angle);
            return sectors[index];
        }

        /// <summary>
        /// Also uses the indexer: a missing key throws, but an empty island slot that has a key
        /// returns null.
        /// </summary>
        public IPlanetSector GetIslandByWorldPosition(Vector2 worldPosition)
        {
            var angle = worldPosition.GetAngleByWorldPosition();
            var index = GetSectorIndex(angle);
            return islands[index];
        }

        public void ResetSelection()
        {
            this.SetSelectedSector(null);
        }

        /// <summary>
        /// With 16 sectors, an index of -1 gives (16 + (-1 % 16)) % 16 = 15. Non-negative indexes wrap
        /// with plain modulo, so 16 gives 0. sectorsCount must be set before any call, or the
        /// modulo divides by zero.
        /// </summary>
        public int NormalizeIndex(int index)
        {
            if (index >= 0)
            {
                return index % sectorsCount;
            }
            else
            {
                return (sectorsCount + (index % sectorsCount)) % sectorsCount;
            }
        }

        /// <summary>
        /// Index 0 sits at 90°, and indexes step by one sector width. With 16 sectors (22.5° each),
        /// 135° gives round(45 / 22.5) = 2, and 56° gives round(-34 / 22.5) = -2, which normalizes
        /// to 14.
        /// </summary>
        public int GetSectorIndex(float angle)
        {
            return NormalizeIndex(Mathf.RoundToInt((angle - 90) / GetSectorCenterAngle()));
        }

        public PlanetSector GetSectorByAngle(float angle)
        {
            return GetSector(GetSectorIndex(angle));
        }

        public IPlanetSector GetIslandByAngle(float angle)
        {
            return GetIsland(GetSectorIndex(angle));
        }

        public PlanetSector GetSector(int index)
        {            
            return sectors[index];
        }

        public PlanetSector GetSectorById(int id)
        {
            foreach (var s in sectors.Values)
            {
                if (s.GetId() == id)
                    return s;
            }
            return null;
        }

        public PlanetSector GetIsland(int index)
        {
            if (this.islands.ContainsKey(index))
            {
                return islands[index];
            }
            return null;            
        }

        public PlanetSector GetIslandById(int id)
        {
            foreach (var island in islands.Values)
            {
                if (island != null && island.GetId() == id)
                {
                    return island;
                }
            }
            return null;
        }

        public PlanetSector GetUndergroundSector(int index)
        {
            if (this.undergroundSectors.ContainsKey(index))
            {
                return undergroundSectors[index];
            }
            return null;
        }

        public int GetSectorsCount()
        {
            return sectorsCount;
        }

        public float GetSectorCenterAngle()
        {
            return 360.0f / GetSectorsCount();
        }

        public Vector2 GetCenter()
        {
            return center;
        }

        public void SetCenter(Vector2 center)
        {
            this.center = center;
            this.transform.position = center;
        }

        /// <summary>
        /// The target angle is Index * sector width. The sector is rotated about the planet centre
        /// by the normalized gap between that target and its current angle from the up axis. The
        /// tween path hands the move to the sector instead.
        /// </summary>
        public void CorrectSectorAngle(IPlanetSector sector, bool isTweening = false, bool isCallEvent = true)
        {
            if (!isTweening)
            {
                var currAngle = GetTransformAngle(sector.GetTransform());
                var expectedAngle = sector.Index * (GetSectorCenterAngle()) - currAngle;
                expectedAngle = expectedAngle.NormalizeAngle();
                sector.transform.RotateAround(GetCenter(), Vector3.forward, expectedAngle);
            }
            else
            {
                ((PlanetSector)sector).StartSectorTween();
            }
        }

        /// <summary>
        /// Signed angle from Vector2.up to the object's offset from the centre, in degrees.
        /// </summary>
        public float GetTransformAngle(Transform sector)
        {
            var sectorPosition = new Vector2(sector.position.x, sector.position.y);
            float angle = unils.extensions.Extensions.SignedAngle(Vector2.up, sectorPosition - GetCenter());            
            return angle;
        }

        public float GetAngleByCoords(Vector2 pos)
        {
            var sectorPosition = new Vector2(pos.x, pos.y);
            float angle = unils.extensions.Extensions.SignedAngle(Vector2.up, sectorPosition - GetCenter());
            return angle;
        }

        /// <summary>
        /// Unlike the overload above, this one measures from Vector2.right. It shifts by half a
        /// sector toward the sign of direct, so with 16 sectors a direct of -3 subtracts 11.25°,
        /// and then it normalizes the result.
        /// </summary>
        public float GetTransformAngle(Transform obj, int direct)        {
            float angle = unils.extensions.Extensions.SignedAngle(Vector2.right, (Vector2)obj.position - GetCenter());
            if (direct != 0)
            {
                angle += Mathf.Sign(direct) * (GetSectorCenterAngle() / 2);
            }
            return angle.NormalizeAngle();
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, or null when no building of that type was
        /// ever registered.
        /// </summary>
        public List<IBuilding> GetBuildings(BuildingType buildingType)
        {
            if (buildings.ContainsKey(buildingType))
            {
                return buildings[buildingType];
            }
            return null;
        }

        /// <summary>
        /// Matches only the exact runtime type. GetBuildings&lt;T&gt; below uses an is-test, so it
        /// also includes subclasses and implementers of T.
        /// </summary>
        public List<IBuilding> GetBuildings(Type buildingType)
        {
            var buildings = new List<IBuilding>();
            foreach (var t in this.buildings.Keys)
            {
                foreach (var b in this.buildings[t])
                {
                    if (b.GetType() == buildingType)
                        buildings.Add(b);
                }
            }
            return buildings;
        }

        public List<IBuilding> GetBuildings<T>() where T : IBuilding
        {
            var buildings = new List<IBuilding>();
            foreach (var t in this.buildings.Keys)
            {
                foreach (var b in this.buildings[t])
                {
                    if (b is T)
                        buildings.Add(b);
                }
            }
            return buildings;
        }

        /// <summary>
        /// Adds 1 when the builder is busy on a sector whose building is still at level 0 with a
        /// matching id. A building under construction therefore counts toward the limit before it
        /// joins the registry.
        /// </summary>
        public int GetBuildingsCount(BuildingType buildingType)
        {
            int count = 0;
            if (BuilderManager.IsBusy && BuilderManager.Sector != null && BuilderManager.Sector.GetBuilding() != null && BuilderManager.Sector.GetBuilding().GetLevel() == 0)
            {
                count = (BuilderManager.Sector.GetBuilding().GetId() == buildingType.BuildingTypeId) ? 1 : 0;                
            }

            if (buildings.ContainsKey(buildingType))
            {
                return buildings[buildingType].Count + count;
            }
            return count;
        }

        public void TryBuyBuilding()
        {
            this.ActionManager.RunAction<BuyBuildingAction>();
		}

        public void MoveBuilderIntoSector()
        {
            if (BuilderManager.Sector != null)
                BuilderManager.BuilderGO.transform.parent = BuilderManager.Sector.GetTransform();
        }

        public void MoveBuilderFromSector()
        {
            BuilderManager.BuilderGO.transform.parent = this.transform;
        }

        /// <summary>
        /// The new building is registered only later, when its OnActionFinished reaches
        /// OnBuildFinished. ForceBuildCurrentPrototype below registers at once instead.
        /// </summary>
        public void BuildCurrentPrototype(IPlanetSector sector)
        {
            IBuilding building = sector.BuildBuilding();
            building.OnActionFinished += OnBuildFinished;
        }

		public void ForceBuildCurrentPrototype(IPlanetSector sector)
        {
            IBuilding building = sector.ForceBuildBuilding();
            AddBuilding(BuildingType.buildings[building.GetId()], building);

			IDefenseBuilding b = building as IDefenseBuilding;
        }

        /// <summary>
        /// The island prototype flag and prototype flags on any sector or non-null island all
        /// count.
        /// </summary>
        public bool IsInPrototype()
        {
            if (IsIslandPrototype)
                return true;

            foreach (var s in sectors.Values)
            {
                if (s.IsPrototype)
                    return true;
            }

            foreach (var i in islands.Values)
            {
                if (i != null && i.IsPrototype)
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// Covers the island prototype and ground sector prototypes. Prototype flags on other
        /// islands are not handled here.
        /// </summary>
        public void DestroyPrototype()
        {
            if(IsIslandPrototype)
            {
                this.DestroyIslandPrototype();
            }

            foreach (var s in sectors.Values)
            {
                if (s.IsPrototype)                
                {
                    s.DestroyPrototype();
                }
            }
        }
		
		/// <summary>
		/// The sector's destroyed remains are cleared before the new building is created, and the
		/// building is registered under the type its id maps to.
		/// </summary>
		public void ForceBuildBuilding(IPlanetSector sector, int uniqueId, int level, bool isEnemy)
        {            
            sector.RemoveDestroyedBuilding();
            sector.CreateBuilding(uniqueId, level);
            IBuilding building = sector.GetBuilding();
            building.IsEnemy = isEnemy;                    
            AddBuilding(BuildingType.buildings[building.GetId()], building);                         
        }

        public void OnBuildFinished(ActiveSectorObject sectorObject)
        {
            var building = sectorObject as IBuilding;
            if (building == null)
            {
                Debug.LogError("Planet get non building for registering");
                return;
            }
            // Only the first level is registered, so later upgrades that fire the same event do
            // not add the building to the registry twice.
            if (building.GetLevel() == 1)  // if building just created                                                 
                AddBuilding(BuildingType.buildings[building.GetId()], building);
        }

        /// <summary>
        /// Result order is index-1, index+1, index-2, index+2, and so on, 2 * delta entries in all.
        /// Empty or missing slots appear as null.
        /// </summary>
        public IPlanetSector[] GetNeighboringIslands(int index, int delta)
        {
            var list = new List<int>();
            for (int i = 1; i <= delta; i++)
            {
                list.Add(NormalizeIndex(index - i));
                list.Add(NormalizeIndex(index + i));
            }

            var neighbors = new IPlanetSector[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                neighbors[i] = this.GetIsland(list[i]);
            }
            return neighbors;
        }

        public IPlanetSector[] GetNeighboringIslands(int index)
        {
            var l = NormalizeIndex(index - 1);
            var r = NormalizeIndex(index + 1);
            return new IPlanetSector[] { this.GetIsland(l), this.GetIsland(r) };
        }


        /// <summary>
        /// GetSector uses the indexer, so a missing neighbour key throws, while the island versions
        /// above return null.
        /// </summary>
        public IPlanetSector[] GetNeighboringSectors(int index)
        {
            var l = NormalizeIndex(index - 1);
            var r = NormalizeIndex(index + 1);
            return new IPlanetSector[] { this.GetSector(l), this.GetSector(r) };
        }

        /// <summary>
        /// Walks forward from startIndex, wrapping around the ring, and fails at the first empty
        /// slot. It succeeds on reaching endIndex, and endIndex itself must also hold an island.
        /// IsConnectedIslands tries both directions around the ring.
        /// </summary>
        private bool IsConnectedIslandsDir(int startIndex, int endIndex)
        {
            var isConnected = true;
            for (int i = startIndex; ; i++)
            {
                var currIdx = NormalizeIndex(i);
                if (GetIsland(currIdx) == null)
                {
                    isConnected = false;
                    break;
                }
                else if (currIdx == endIndex)
                {
                    break;
                }
            }
            return isConnected;
        }

        public bool IsConnectedIslands(int index1, int index2)
        {
            if (IsConnectedIslandsDir(index1, index2))
                return true;
            return IsConnectedIslandsDir(index2, index1);
        }

        public IPlanetSector[] GetAllIslands()
        {
            var islands = new List<IPlanetSector>();
            foreach (var island in this.islands.Values)
            {
                if (island != null)
                {
                    islands.Add(island);
                }
            }
            return islands.ToArray();
        }

        public void CheckViewIslands()
        {
            foreach (IslandSector island in this.GetAllIslands())
            {
                island.CheckView();                
            }
        }

        public virtual void CheckViewSectors()
        {
            foreach (var sector in sectors.Values)
            {
                sector.CheckView();
            }
        }

        /// <summary>
        /// Searches ground sectors by ring distance from the current profile's townhall, then, only
        /// for building ids allowed on islands, the first ready island in dictionary order. It
        /// needs InitNearestSectors to have run.
        /// </summary>
        public PlanetSector GetFreeSectorForBuilding(int buildingId)
        {
            var town = this.Profiles.CurrentProfile.GetProfileManager().Townhall.GetSector();
            var nearestSectors = this.GetNearestSectors(town.Index);

            foreach (var idx in nearestSectors)
            {
                var sector = GetSector(idx);
                if (sector.IsReadyForNewBuilding())
                {
                    return sector;
                }
            }

            if (BuildingType.CanBePlacedOnIsland(buildingId))
            {
                foreach (var island in islands.Values)
                {
                    if (island != null && island.IsReadyForNewBuilding())
                    {
                        return island;
                    }
                }
            }

            return null;
        }

        public PlanetSector GetFreeSector(bool forEnemy)
        {
            // The enemy search starts its distance ordering at index 14 instead of 0.
            int startIndex = forEnemy ? 14 : 0;
            var nearestSectors = GetNearestSectors(startIndex);

            foreach (var idx in nearestSectors)
            {
                var sector = GetSector(idx);
                if (sector.GetBuilding() == null &&
                    sector.GetObstacle() == null)
                {
                    return sector;
                }
            }
            return null;
        }

        private int[] GetMoveSectorsIds()
        {
            var arr = new List<int>();
            for (int i = 0; i < sectorsCount; i++)
            {
                arr.Add((int)GetSector(i).GetId());
            }
            return arr.ToArray();
        }

        /// <summary>
        /// Yields one entry per ring index. Empty slots are -1, and so is the slot of the prototype
        /// island while IsIslandPrototype is set, so the unconfirmed island is not reported as a
        /// real id.
        /// </summary>
        private int[] GetMoveIslandsIds()
        {
            var arr = new List<int>();

            for (int i = 0; i < sectorsCount; i++)
            {
                PlanetSector island = GetIsland(i);
                if (IsIslandPrototype && island != null && ((IslandSector)SelectedSector).Index == island.Index)
                {
                    arr.Add(-1);
                }
                else
                {
                    arr.Add(island == null ? -1 : island.GetId());
                }
            }
            return arr.ToArray();
        }

        /// <summary>
        /// A layer of 0 selects ground sectors. Any other value selects islands.
        /// </summary>
        public int[] GetSectorsIds(int layer)
        {
            return layer == 0 ? GetMoveSectorsIds() : GetMoveIslandsIds();
        }

        /// <summary>
        /// Only buildings above level 0 count, so sites still under construction are skipped on
        /// both layers.
        /// </summary>
        public int GetBuildingsCount()
        {
            int result = 0;
            foreach (var sec in sectors.Values)
            {
                if (sec.GetBuilding() != null && sec.GetBuilding().GetLevel() > 0)
                    ++result;
            }

            foreach (var sec in islands.Values)
            {
                if (sec != null && sec.GetBuilding() != null && sec.GetBuilding().GetLevel() > 0)
                    ++result;
            }

            return result;
        }

        public int GetBuildingsHP()
        {
            int result = 0;
            foreach (var sec in sectors.Values)
            {
                if (sec.GetBuilding() != null && sec.GetBuilding().GetLevel() > 0)
                    result += sec.GetBuilding().GetHP();
            }

            foreach (var sec in islands.Values)
            {
                if (sec != null && sec.GetBuilding() != null && sec.GetBuilding().GetLevel() > 0)
                    result += sec.GetBuilding().GetHP();
            }

            return result;
        }

        /// <summary>
        /// -1 marks "not yet computed", and the first call to GetSectorArcLengthAtGround caches the
        /// result.
        /// </summary>
        float oldSectorArcLengthAtGround = -1;
        public float GetSectorArcLengthAtGround()
        {
            if (oldSectorArcLengthAtGround == -1)
            {
                // The arc is the ground minimum height times the full circle divided by the sector
                // count. With NUM_SECTORS at 16, that is 747.5234 * 2π / 16 ≈ 293.55.
                this.oldSectorArcLengthAtGround = GetUnitGroundHeightMinHeight() * 2f * Mathf.PI / Settings.NUM_SECTORS;
            }
            return oldSectorArcLengthAtGround;
        }

        /// <summary>
        /// Returns every registered building without checking IsEnemy. Subclasses can override
        /// this.
        /// </summary>
        public virtual List<ITargetBase> GetAllEnemyBuildings()
        {			
            List<ITargetBase> result = new List<ITargetBase>();
            foreach (var bs in this.buildings.Values)
            {                
                    result.AddRange(bs.ToArray());                
            }
            return result;
        }

        public virtual List<ITargetBase> GetAllPlayerBuildings()
        {
            return new List<ITargetBase>();
        }

        public virtual List<ITargetBase> GetAllPlayerIslands()
        {
            return this.GetAllIslands().Cast<ITargetBase>().Where(x => !x.IsEnemy).ToList();
        }

        public virtual List<ITargetBase> GetAllEnemyIslands()
        {
            return this.GetAllIslands().Cast<ITargetBase>().Where(x => x.IsEnemy).ToList();
        }

        /// <summary>
        /// The break matters: removing from a list while foreach still walks it would throw
        /// InvalidOperationException on the next step.
        /// </summary>
        public void RemoveBuilding(IBuilding building)
        {
            foreach (var list in buildings.Values)
            {
                foreach (var bl in list)
                {
                    if (building == bl)
                    {
                        list.Remove(building);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The building leaves the registry first. The position events fire only for enemy
        /// buildings, with a second event when it holds a chest. Stats and the sector's destroyed
        /// state come last.
        /// </summary>
        public void KillBuilding(IBuilding building)
        {
            RemoveBuilding(building);
            if (building.IsEnemy)
            {
                this.AttackManager.OnBuildingDestroyedWithPos.TryCall<Vector3>((Vector3)building.VulnerabilityCenter);
                if (building.HaveChest())
                    this.AttackManager.OnChesDestroyedWithPos.TryCall<Vector3>((Vector3)building.VulnerabilityCenter);
            }

            BattleStats.WriteKillBuilding(building);
            building.ParentSector.DestroyedBuilding();
        }

        public void KillIsland(IPlanetSector island)
        {
            var building =  island.GetBuilding();
            if (building != null)
            {
                // Damage equal to the remaining HP destroys the building through its own damage
                // path before it is detached from the island.
                if(building.GetCurrentHP() > 0)
                    building.SetDamage(building.GetCurrentHP());
                island.SetBuilding(null);
            }
            int index = -1;
            foreach(var isl in islands)
            {
                if(isl.Value == island)
                {
                    index = isl.Key;
                    break;
                }
            }
            // The slot keeps its key with a null value, matching how empty island slots are stored
            // elsewhere.
            if (index != -1)
            {
                islands[index] = null;
            }

            Destroy(island.GetGameObject());

            CheckViewIslands();
        }

        public virtual float GetCollectorsLootRate()
        {
            return 1;
        }

        public virtual float GetStoragesLootRate()
        {
            return 1;
        }

        public virtual float GetTownHallLootRate()
        {
            return 1;
        }

        /// <summary>
        /// Adding 90° makes angle 0 point straight up. For example, angle 0 gives (center.x,
        /// center.y + radius + radDelta).
        /// </summary>
        public Vector2 GetPointByAngle(float angle, bool isIsland = false, float radDelta = 0.0f)
        {
            if (!isIsland)
            {
                return new Vector2(center.x + (GetSectorsRadius() + radDelta) * Mathf.Cos(Mathf.Deg2Rad * (angle + 90)),
                                        center.y + (GetSectorsRadius() + radDelta) * Mathf.Sin(Mathf.Deg2Rad * (angle + 90)));
            }

            return new Vector2(center.x + (GetIslandsRadius() + radDelta) * Mathf.Cos(Mathf.Deg2Rad * (angle + 90)),
                               center.y + (GetIslandsRadius() + radDelta) * Mathf.Sin(Mathf.Deg2Rad * (angle + 90)));
        }

        public Vector2 GetPointByAngle(float angle, float height)
        {
            return new Vector2(center.x + height * Mathf.Cos(Mathf.Deg2Rad * (angle + 90)),
                                      center.y + height * Mathf.Sin(Mathf.Deg2Rad * (angle + 90)));
        }

        public void UpdateIslands(int islandLevel)
        {
            foreach(var island in GetAllIslands())
            {
                ((IslandSector)island).ChangeType(islandLevel);
            }
        }

        public float GetUnitGroundHeightMinHeight()
        {
            var r = 747.5234f;
            return r;
        }

        public float GetUnitGroundHeightMaxHeight()
        {
            var r = 817.7535f;
            return r;
        }

        public float GetIslandsRadius()
        {            
            return 1323f;
        }
        
        public float GetSectorsRadius()
        {
            return 786f;
        }

        /// <summary>
        /// The distance is measured from the current profile planet's centre. The +1 lets positions
        /// just inside the island radius still count.
        /// </summary>
        public bool IsPositionOnIsland(Vector3 pos)
        {
            var island = GetIslandByWorldPosition(pos);
            if (island == null) return false;
            else
            {
                var distance = Vector2.Distance(Profiles.CurrentPlanet.GetCenter(), pos);
                return (distance + 1) >= GetIslandsRadius();
            }
        }

        /// <summary>
        /// For each index, the list starts with the index itself, then alternates left and right
        /// neighbours until the next one is already listed. With 5 sectors, index 0 gives 0, 4, 1,
        /// 3, 2. NormalizeIndex uses sectorsCount, so sectors must be initialised first.
        /// </summary>
        public void InitNearestSectors()
        {
            this.nearestSectors = new Dictionary<int, List<int>>();
            for (int i = 0; i < Settings.NUM_SECTORS; i++)
            {
                int cnt = 1;
                var list = new List<int>();
                this.nearestSectors.Add(i, list);
                list.Add(i);
                int l, r;
                while (true)
                {
                    l = NormalizeIndex(i - cnt);
                    if (list.Contains(l))
                        break;
                    list.Add(l);
                    r = NormalizeIndex(i + cnt);
                    if (list.Contains(r))
                        break;
                    cnt++;
                    list.Add(r);
                }
            }
        }

        /// <summary>
        /// Returns the centre plus delta neighbours on each side, in alternating order. GetRange
        /// throws if 2 * delta + 1 exceeds the list length.
        /// </summary>
        public List<int> GetNearestSectors(int centerSector, int delta)
        {
            return this.nearestSectors[centerSector].GetRange(0, delta * 2 + 1);
        }

        /// <summary>
        /// Asks for NUM_SECTORS entries, while each list holds sectorsCount entries. GetRange
        /// throws if the list is shorter.
        /// </summary>
        public List<int> GetNearestSectors(int centerSector)
        {
            return this.nearestSectors[centerSector].GetRange(0, Settings.NUM_SECTORS);
        }

        public void CreateBuilder()
        {
            this.BuilderManager.Init(this, this.gameObject, ru.albevex.orbix.world.common.PlanetType.MAIN.GetCenter());
        }

        public void InitBuilderPosition()
        {
            this.BuilderManager.TeleportBuilderToSector(GetSector(0));
        }

        /// <summary>
        /// Joins every registered building whose type falls in the Production or Storage detail
        /// category into one flat list.
        /// </summary>
        public List<IBuilding> GetAllResourceBuildings()
        {
            return this.buildings.Where(type => type.Key.DetailCategory == DetailBuildingCategory.Production
                                        || type.Key.DetailCategory == DetailBuildingCategory.Storage)
                                        .SelectMany(type => type.Value, (type, building) => building).ToList();
        }


        public bool IsAbsentIslandUnderTheUnit(Vector3 position)
        {
            var sector = GetSectorByWorldPosition(position);
            return this.GetIsland(sector.Index) == null;
        }

        public void SetLeftDeltaCampLimits(float angle, bool showArrows = true, bool waitOnStart = true)
        {
            this.campLimitsManager.SetLeftDeltaCampLimits(angle, null, showArrows, waitOnStart);
        }

        public void SetRightDeltaCampLimits(float angle, bool showArrows = true, bool waitOnStart = true)
        {
            this.campLimitsManager.SetRightDeltaCampLimits(angle, null, showArrows, waitOnStart);
        }

        public void SetLeftCampLimit(float angle)
        {
            this.campLimitsManager.SetLeftCampLimits(angle);
        }

        public void SetRightCampLimit(float angle)
        {
            this.campLimitsManager.SetRightCampLimits(angle);
        }

        /// <summary>
        /// The camp limits come from decor prefab index 1, instantiated under the planet transform.
        /// </summary>
        protected void CreateCampLimitsManager()
        {
            campLimitsManager = MonoBehaviourFactory.Build<CampLimitsManager>(() =>
            {
                GameObject obj = PrefabManager.GetOtherDecor(1).InstantiateInParent(transform, true);
                return obj.GetComponent<CampLimitsManager>();
            });

        }

        /// <summary>
        /// Each sector's prefab is placed at currAngle (radians), but its dictionary index comes
        /// from its actual world angle, so the index matches where it appears. Chests are linked
        /// after the index is set.
        /// </summary>
        protected virtual void InitSectors(PlanetStructure planet, bool isUseWorker = true)
        {
            GameObject sectorsParent = GetParent(Settings.PARENT_SECTORS_NAME);
            float currAngle = 0;
            // Must be set before the loop, because GetSectorIndex and the angle step both divide
            // by it.
            sectorsCount = planet.sectors.Length;
            
            foreach (var sector in planet.sectors)
            {
                PlanetSector planetSector = MonoBehaviourFactory.Build<PlanetSector>(() =>
                {
                    GameObject objSector = (GameObject)Instantiate(PrefabManager.GetSector(sector.type));
                    objSector.name = Settings.SECTOR_NAME_PREFIX;
                    objSector.transform.parent = sectorsParent.transform;
                    
                    PlanetHelper.ApplyRotation(objSector, currAngle, Settings.SECTOR_RADIUS);
                    return objSector.AddComponent<PlanetSector>();
                });

                planetSector.InitFromStructure(sector, this);                

                // Only the first worker entry is checked. Layer 0 is the ground, and the time
                // passed is what remains after login. When isUseWorker is true, workers needs at
                // least one entry.
                if (isUseWorker && planet.workers[0].layer == 0 && planetSector.GetId() == planet.workers[0].sectorId)
                {
                    this.BuilderManager.OccupyWorker(planetSector, planet.workers[0].finishTime - GameManager.GetLoginTime());                    
                }

                planetSector.CreateChilds(Settings.SECTOR_RADIUS);

                if (planetSector.HasBuilding())
                {
                    var building = planetSector.GetBuilding();
                    // A level of 0 marks a building still being built. It is not registered yet
                    // and waits for OnBuildFinished.
                    if (building.GetLevel() != 0)
                        AddBuilding(building.GetBuildingType(), building);
                    else if (isUseWorker)
                    {
                        building.OnActionFinished += this.OnBuildFinished;
                    }
                }

				var posit = new Vector2(planetSector.transform.position.x, planetSector.transform.position.y);

                float angle = posit.GetAngleByWorldPosition();

				currAngle += 2 * Mathf.PI / (sectorsCount);
                int index = GetSectorIndex(angle);
                planetSector.Index = index;
                this.sectors[index] = planetSector;

                if (planetSector.HasBuilding())
                {
                    AddChestForBuilding(planetSector.GetBuilding(), planet.getChests());
                }
            }

            CheckViewSectors();
        }    
        
        /// <summary>
        /// Links the building to an entry on the same layer and sector id with status 0. If several
        /// match, the last one wins.
        /// </summary>
        protected void AddChestForBuilding(IBuilding building, ChestInfo[] chests)
        {
            if (chests == null || chests.Length == 0) return;
            var count = chests.Length;
            for (int i = 0; i < count; i++) 
                if (chests[i].getLayer() == (int)building.GetSector().GetSectorLayerType()
                    && chests[i].getSectorId() == building.GetSector().GetId()
                    && chests[i].getChestStatus() == 0) building.SetChestIdForEditMode(chests[i].getChestId());

        }

        /// <summary>
        /// The id is stored even when it is -1, which means no boss is spawned. Otherwise the boss
        /// appears on the townhall's direction at the sectors radius, which requires a registered
        /// TownHall.
        /// </summary>
        public void LoadBoss(int id)
        {
            this.bossId = id;
            if (id == -1)
                return;

            var townHall = GetBuilding(BuildingType.TownHall);
            var towpos = (Vector3)townHall.GraphicPosition;
            Vector3 bossPos = towpos.normalized * this.Profiles.CurrentPlanet.GetSectorsRadius();

            var unit = this.SpawnUnitManager.SpawnUnitOnGround(id, bossPos);
            TargetManager.AddUnit(unit);
        }
        
        /// <summary>
        /// Null entries still advance the angle. Each loop slot is first set to null and then
        /// filled at the index derived from the sector's world angle, so this must run after
        /// InitSectors has set sectorsCount.
        /// </summary>
        protected void InitUndergroundSectors(PlanetStructure planet, bool isUseWorker = true)
        {

            GameObject usectorParent = GetParent(Settings.UNDERGROUND_SECTORS_NAME);
            float currAngle = 0;

			int i = 0;

            foreach (var usector in planet.undergroundBuildings)
            {
                UndergroundSector planetuSector = null;

                if (usector != null)
                {
                    planetuSector = CreateEnptyUndergroundSector(usectorParent, currAngle, usector.type);
                    planetuSector.InitFromStructure(usector, this);

                    // Layer 2 marks the underground layer in the worker entry.
                    if (isUseWorker && planet.workers[0].layer == 2 && planetuSector.GetId() == planet.workers[0].sectorId)
                    {
                        this.BuilderManager.OccupyWorker(planetuSector, planet.workers[0].finishTime - GameManager.GetLoginTime());
                    }

                    planetuSector.CreateChilds(Settings.UNDERGROUND_SECTORD_RADIUS);
                    if (planetuSector.HasBuilding())
                    {
                        var building = planetuSector.GetBuilding();
                        if (building.GetLevel() != 0)
                            AddBuilding(building.GetBuildingType(), building);
                        else if (isUseWorker)
                            building.OnActionFinished += this.OnBuildFinished;
                    }
                }

                currAngle += 2 * Mathf.PI / (sectorsCount);
                undergroundSectors[i] = null;
                if (planetuSector != null)
                {
					var posit = new Vector2(planetuSector.transform.position.x, planetuSector.transform.position.y);

					float angle = posit.GetAngleByWorldPosition();

                    int index = GetSectorIndex(angle);
                    this.undergroundSectors[index] = planetuSector;
                    planetuSector.Index = index;
                }
                i++;
            }
        }

        protected virtual void InitIslands(PlanetStructure planet, bool isUseWorker = true)
        {
            GameObject islandParent = GetParent(Settings.PARENT_ISLANDS_NAME);
            float currAngle = 0;
            
			int i = 0;
            
            // Works like the ground loop, but every island uses the view prefix of island data 1.
            // islandType ends up holding the type of the last non-null island read.
            foreach (var island in planet.islandsLayer1)
            {
                IslandSector planetIsland = null;

                if (island != null)
                {
                    islandType = island.type;
                    planetIsland = CreateEmptyIsland(islandParent, currAngle, GameDataManager.GetIsland(1).ViewPrefix);
                    planetIsland.InitFromStructure(island, this);

                    // Layer 1 marks the island layer in the worker entry.
                    if (isUseWorker && planet.workers[0].layer == 1 && planetIsland.GetId() == planet.workers[0].sectorId)
                    {
                        this.BuilderManager.OccupyWorker(planetIsland, planet.workers[0].finishTime - GameManager.GetLoginTime());
                    }

                    planetIsland.CreateChilds(Settings.ISLAND_BUILDING_RADIUS);
                    if (planetIsland.HasBuilding())
                    {
                        var building = planetIsland.GetBuilding();
                        
                        if (building.GetLevel() != 0)
                            AddBuilding(building.GetBuildingType(), building);
                        else if (isUseWorker)
                            building.OnActionFinished += this.OnBuildFinished;
                    }
                }

                currAngle += 2 * Mathf.PI / (sectorsCount);
                islands[i] = null;
                if (planetIsland != null)
                {
					var posit = new Vector2(planetIsland.transform.position.x, planetIsland.transform.position.y);

					float angle = posit.GetAngleByWorldPosition();
                    
                    int index = GetSectorIndex(angle);
                    this.islands[index] = planetIsland;
                    planetIsland.Index = index;
                    if (planetIsland.HasBuilding())
                    {
                        AddChestForBuilding(planetIsland.GetBuilding(), planet.getChests());
                    }
                }         
                i++;
            }

            CheckViewIslands();
        }

        /// <summary>
        /// Only the slot is written. The island's own Index is left as it is.
        /// </summary>
        public void RegisterIsland(IslandSector island, int index)
        {
            islands[index] = island;
        }

        /// <summary>
        /// Marks every non-null island and every registered building as enemy or not. Level-0
        /// buildings outside the registry are not changed.
        /// </summary>
        public void InitTargetType(bool isEnemy)
        {
            foreach (ITargetBase island in this.GetAllIslands().Cast<ITargetBase>())
            {
                if (island != null)
                    island.IsEnemy = isEnemy;
            }

            foreach (var building in this.buildings.Values)
            {
                foreach (var b in building)
                {
                    b.GetTargetBase().IsEnemy = isEnemy;
                }
            }
        }

        /// <summary>
        /// A null array leaves the current sources untouched. Otherwise every existing source
        /// object is destroyed before the new ones are built. Add throws on a duplicate
        /// sectorIndex, and GetSector throws for an index with no ground sector.
        /// </summary>
        protected void InitUndergroundSource(UndergroundSource[] sources)
        {
            if(sources == null)
            {
                return;
            }
            
            foreach (var item in this.undergroundSources)
            {
                Component.Destroy(item.Value.gameObject);
            }
            this.undergroundSources.Clear();
            
            GameObject parent = GetParent(Settings.UNDERGROUND_SOURCE_NAME);
            foreach (var source in sources)
            {
                PlanetSector sector = GetSector(source.sectorIndex);
                PlanetUndergroundSource planetSource = MonoBehaviourFactory.Build<PlanetUndergroundSource>(() =>
                {
                    var prefab = Instantiate(PrefabManager.GetOtherDecor(2));
                    var script = prefab.GetComponent<PlanetUndergroundSource>();
                    return script;
                });

                planetSource.transform.parent = parent.transform;
                planetSource.CreateFromStructure(source, sector);
                this.undergroundSources.Add(source.sectorIndex, planetSource);
                // The source copies the sector's position, rotation and scale so that it overlays
                // the sector exactly.
                planetSource.transform.position = sector.transform.position;
                planetSource.transform.rotation = sector.transform.rotation;
                planetSource.transform.localScale = sector.transform.localScale;
            }
        }

        /// <summary>
        /// Matches collectors to ground sectors by server sector id. Island sectors are not
        /// searched.
        /// </summary>
        protected virtual void InitProductionBuildingsCollectors(PlanetStructure planet)
        {
            foreach (var s in sectors.Values)
            {
                foreach (var c in planet.resourceCollectors)
                {
                    if (s.GetId() == c.sectorId)
                    {
                        s.InitResourceCollector(c);
                    }
                }
            }
        }

        /// <summary>
        /// The core is the first Core component under decor prefab index 0. It is given its last
        /// activation time from the structure.
        /// </summary>
        protected void InitCoreAndAtmosphere(PlanetStructure planet)
        {
            var go = PrefabManager.GetOtherDecor(0).InstantiateInParent(transform, false);

            Core = go.GetComponentInChildren<Core>();
            Core.LastActiveTime = planet.getLastActivateCoreTime();
            
        }

        protected void InitArmyCamp(PlanetStructure planet)
        {
        
        }

        protected void InitBattleDeckCamp(PlanetStructure planet)
        {
            this.BattleDeckManager.Init(planet);
        }

        /// <summary>
        /// The clan castle may be missing. The emblem is applied only when clan data is present.
        /// </summary>
        protected void InitClanCastle(PlanetStructure planet, ClanMemberWraperStructure clan)
        {
            var castle = this.GetBuilding(BuildingType.ClanCastle) as IClanCastleBuillding;
            if (castle != null)
            {
                castle.InitUnits(planet.donatedUnits);

                if (clan != null)
                    castle.InitClanIcon(clan.clanEmblem);
            }
        }

        protected void InitAlchemist(PlanetStructure planet)
        {
            var alk = (IAlchemistBuilding) this.GetBuilding(BuildingType.Alchemist);
        }

        protected void InitBarracks(PlanetStructure planet)
        {
            var brk = (IBarracksBuilding) this.GetBuilding(BuildingType.Barracks);
        }

        /// <summary>
        /// Without weapon data, each defense building gets its default weapon. Otherwise each entry
        /// is looked up by id on layer 0 (ground) or layer 1 (islands), and an entry on any other
        /// layer leaves db null.
        /// </summary>
        protected void InitDefenceBuildings(PlanetStructure planet)
        {
            if (planet.buildingWeapons == null)
            {
                var weaponBuildings = this.GetBuildings<IDefenseBuilding>();
                foreach (IBuilding b in weaponBuildings)
                {
                    var weaponId = b.GetBuildingData<DefenseBuildingData>().GetDefaultWeapon();
                    ((IDefenseBuilding)b).ChangeWeapon(weaponId);
                }
            }
            else
            {
                foreach (BuildingWeapon weapon in planet.buildingWeapons)
                {
                    IDefenseBuilding db = null;
                    if (weapon.layer == 0)
                        db = this.GetSectorById(weapon.sectorId).GetBuilding() as IDefenseBuilding;
                    if (weapon.layer == 1)
                        db = this.GetIslandById(weapon.sectorId).GetBuilding() as IDefenseBuilding;
                    db.ChangeWeapon(weapon.weaponId);
                }
            }
        }

        /// <summary>
        /// The shield's remaining time is its expiry minus the login time.
        /// </summary>
        protected void InitShield(PlanetStructure planet)
        {
            ShieldController = gameObject.AddComponent<ShieldController>();
            ShieldController.InitFromStructure(planet.shieldExpirationTime - GameManager.GetLoginTime(), planet.shields);
        }
        
        /// <summary>
        /// Storage entry i is matched to a hub by sector id, not by list position. The loop stops
        /// at the smaller of the hub count and the storage array length.
        /// </summary>
        protected void InitHub(PlanetStructure planet)
        {
            if (planet.unitsStorages == null)
                return;

            var uh = this.GetBuildings(BuildingType.UnitHub);

            if (uh != null)
            {
                for (var i = 0; i < uh.Count; i++)
                {
                    if (planet.unitsStorages != null && planet.unitsStorages.Length - 1 >= i
                        && planet.unitsStorages[i] != null)
                    {
                        int idx = planet.unitsStorages[i].sectorId;
                        var hub = uh.Find(item => item.GetSector().GetId() == idx);
                        if (hub != null && planet.unitsStorages[i].trainedUnits != null)
                            ((UnitHubBuilding)hub).InitFromStructure(
                                new List<int>(planet.unitsStorages[i].trainedUnits));
                    }
                }
            }
        }
    }   
}

/*
 * Fills an army camp with static unit figures. Each unit id in the camp maps to a size class, and
 * each size class has its own array of slot objects. Init builds the prefab list, finds the camp
 * in the parent sector, classifies the camp's units, registers the slot arrays and calls
 * UpdateUnits. UpdateUnits hides every slot and places each unit in the first free slot of its
 * class that is not overlapped by an occupied slot of another size. A slot keeps its figure
 * between updates and rebuilds it only when a different prefab takes it. OnInject calls Init only
 * if Init has not run yet.
 */
using System.Collections.Generic;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace ru.albevex.orbix.world.effects.NonBaseFX
{
    public class ArmyCampUnits : MonoBehaviour, IoC.IInitialize
    {
        public GameObject[] smalls;

        public GameObject[] mediums;

        public GameObject[] larges;

        public GameObject[] smallsAir;

        public GameObject[] largesAir;

        /// <summary>
        /// Unit prefabs indexed by unit id, filled from 0 up to the count of all units in game
        /// data.
        /// </summary>
        private List<GameObject> unitsPrefabs;

        public GameObject building;

        private PlanetSector currentSector;

        private IArmyCampBuilding armyCamp;

        private enum UnitSize
        {
            Small,
            Medium,
            Large,
            SmallAirborne,
            LargeAirborne,
        }

        [IoC.Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        [IoC.Inject]
        public IGameDataManager GameDataManager { protected get; set; }
        
        [IoC.Inject]
        public IGamePrefabManager GamePrefabManager { protected get; set; }

        [IoC.Inject]
        public IProfiles Profiles { protected get; set; }

        [IoC.Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }
        
        /// <summary>
        /// Set by Init so that OnInject does not run it again.
        /// </summary>
        private bool isInited;
        
        void Start()
        {
            MonoInjection.Inject(this);
        }
        
        public void OnInject()
        {
            if(!isInited)
            {
                Init();
            }
        }

        /// <summary>
        /// Size class per unit id in the camp. Add throws if GetAllUnits returns an id twice, and
        /// AddUnit throws for an id missing here.
        /// </summary>
        private readonly Dictionary<int, UnitSize> unitSizes =
            new Dictionary<int, UnitSize>();

        /// <summary>
        /// Occupancy per slot. Entries are created only by Clear, so Clear must run before any
        /// lookup in AddUnit or IsBlockedBySprite.
        /// </summary>
        private readonly Dictionary<GameObject, bool> flags =
            new Dictionary<GameObject, bool>();

        private readonly Dictionary<UnitSize, GameObject[]> placeholders =
            new Dictionary<UnitSize, GameObject[]>();

        /// <summary>
        /// Prefab last placed in each slot, compared so that the figure is not rebuilt for the same
        /// prefab.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> unitsInPlaceholders = 
            new Dictionary<GameObject, GameObject>();

        /// <summary>
        /// The figure instance last built into each slot.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> unitFigures =
            new Dictionary<GameObject, GameObject>();

        public void Init()
        {
            this.isInited = true;
            unitsPrefabs = new List<GameObject>();
            for (int i = 0; i < GameDataManager.GetAllUnits().Count; i++)
            {
                unitsPrefabs.Add(GamePrefabManager.GetUnit(i));
            }
            currentSector = building.GetComponentInParent<PlanetSector>();

            if (currentSector == null)
            {
                return;
            }

            armyCamp = currentSector.GetBuilding() as IArmyCampBuilding;

            if (armyCamp == null)
            {
                return;
            }

            // Only ids returned by the camp's GetAllUnits are classified, so armyCamp.Units must
            // contain only those ids.
            foreach (int allUnit in armyCamp.GetAllUnits())
            {
                switch (allUnit)
                {
                    case 6:
                    case 9:
                        unitSizes.Add(allUnit, UnitSize.Large);
                        break;
                    case 4:
                    case 7:
                    case 10:
                        unitSizes.Add(allUnit, UnitSize.SmallAirborne);
                        break;
                    case 5:
                    case 8:
                        unitSizes.Add(allUnit, UnitSize.LargeAirborne);
                        break;
                    case 3:
                    case 11:
                        unitSizes.Add(allUnit, UnitSize.Medium);
                        break;
                    default:
                        unitSizes.Add(allUnit, UnitSize.Small);
                        break;
                }
            }

            // Each size class maps to its serialized slot array; Clear and AddUnit reach the slots
            // only through this map.
            placeholders.Add(UnitSize.Small, smalls);
            placeholders.Add(UnitSize.Medium, mediums);
            placeholders.Add(UnitSize.Large, larges);
            placeholders.Add(UnitSize.SmallAirborne, smallsAir);
            placeholders.Add(UnitSize.LargeAirborne, largesAir);

            UpdateUnits();
        }

        public void UpdateUnits()
        {
            // Every slot is hidden and marked free first, so the layout is rebuilt from scratch on
            // each call; figures stay in the hidden slots.
            Clear();

            foreach (int unitId in armyCamp.Units)
            {
                AddUnit(unitId);
            }
        }

        private void Clear()
        {
            foreach (KeyValuePair<UnitSize, GameObject[]> placeholder in placeholders)
            {
                foreach (GameObject go in placeholder.Value)
                {
                    go.SetActive(false);
                    flags[go] = false;
                }
            }
        }

        private void AddUnit(int id)
        {
            UnitSize size = unitSizes[id];
            GameObject[] go = placeholders[size];

            // Slots are tried in array order and the loop breaks at the first free, unblocked one;
            // a unit with no such slot is not shown.
            for (int i = 0; i < go.Length; i++)
            {
                GameObject unitPlaceholder = go[i];

                if (!flags[unitPlaceholder] && !IsBlockedBySprite(size, i))
                {
                    // The same prefab is already built in this slot, so the slot is only
                    // re-enabled. The earlier figure is removed when a different prefab takes
                    // the slot.
                    if (unitsInPlaceholders.ContainsKey(unitPlaceholder) &&
                        unitsInPlaceholders[unitPlaceholder] == unitsPrefabs[id])
                    {
                        unitPlaceholder.SetActive(true);
                        flags[unitPlaceholder] = true;
                        break;
                    }

                    flags[unitPlaceholder] = true;
                    unitPlaceholder.SetActive(true);

                    GameObject oldFigure;
                    if (unitFigures.TryGetValue(unitPlaceholder, out oldFigure) && oldFigure != null)
                    {
                        Destroy(oldFigure);
                    }

                    GameObject unitGO = unitsPrefabs[id].InstantiateInParent(unitPlaceholder.transform, false);
                    unitFigures[unitPlaceholder] = unitGO;
                    unitGO.transform.localScale = unitsPrefabs[id].transform.localScale;

                    // The brain component is chosen by unit id with a fixed second argument of 1.
                    // StaticInitialize and StaticAct are then called, and the body and height
                    // objects are moved to the slot's origin.
                    IUnitController unitController = unitGO.AddComponent(SpawnUnitManager.GetBrainClassByUnitId(id, 1)) as IUnitController;
                    if (unitController == null) Debug.LogError(id);

                    unitController.StaticInitialize();
                    unitController.StaticAct();
                    unitController.View.bodyGameObject.transform.localPosition = Vector3.zero;
                    unitController.View.heightGameObject.transform.localPosition = Vector3.zero;

                    // Air figures add the slot's negative local z times 5000, rounded, to each
                    // sprite's sorting order; e.g. z -0.1 adds 500, so slots with more negative z
                    // draw above the others.
                    if (unitController is IAirUnitController)
                    {
                        SpriteRenderer[] someSprites = unitGO.GetComponentsInChildren<SpriteRenderer>();
                        foreach (SpriteRenderer sr in someSprites)
                        {
                            sr.sortingOrder += (int) Mathf.Round(-unitPlaceholder.transform.localPosition.z * 5000);
                        }
                    }

                    unitsInPlaceholders[unitPlaceholder] = unitsPrefabs[id];
                    break;
                }
            }
        }

        /// <summary>
        /// Slots overlap by index: one medium covers two smalls, one large covers four smalls or
        /// two mediums, and one large airborne covers four small airborne; ground and air slots
        /// never block each other. The index is made 1-based first. E.g. small slot 4 becomes 5 and
        /// checks mediums[(5+1)/2-1]=mediums[2] and larges[(5+3)/4-1]=larges[1]. Medium slot 1
        /// becomes 2 and checks smalls[3], smalls[2] and larges[0]. Lookups stay in range when the
        /// arrays hold 4 smalls and 2 mediums per large, and 4 smallsAir per largesAir.
        /// </summary>
        private bool IsBlockedBySprite(UnitSize size, int index)
        {
            index++;
            bool isBlocked = false;

            switch (size)
            {
                case UnitSize.Small:
                    int mediumIndex = (index + 1) / 2;
                    if (flags[mediums[mediumIndex - 1]])
                    {
                        isBlocked = true;
                    }
                    int largeIndex = (index + 3) / 4;
                    if (flags[larges[largeIndex - 1]])
                    {
                        isBlocked = true;
                    }
                    break;

                case UnitSize.Medium:
                    int firstIndex = index * 2;
                    if (flags[smalls[firstIndex - 1]] || flags[smalls[firstIndex - 2]])
                    {
                        isBlocked = true;
                    }
                    int targetIndex = (index + 1) / 2;
                    if (flags[larges[targetIndex - 1]])
                    {
                        isBlocked = true;
                    }
                    break;

                case UnitSize.Large:
                    int firstSmallCell = index * 4;
                    if (flags[smalls[firstSmallCell - 1]] || flags[smalls[firstSmallCell - 2]] ||
                        flags[smalls[firstSmallCell - 3]] || flags[smalls[firstSmallCell - 4]])
                    {
                        isBlocked = true;
                    }
                    int firstMediumCell = index * 2;
                    if (flags[mediums[firstMediumCell - 1]] || flags[mediums[firstMediumCell - 2]])
                    {
                        isBlocked = true;
                    }
                    break;

                case UnitSize.SmallAirborne:
                    int largeAirborneIndex = (index + 3) / 4;
                    if (flags[largesAir[largeAirborneIndex - 1]])
                    {
                        isBlocked = true;
                    }
                    break;

                case UnitSize.LargeAirborne:
                    int firstSmallAirborneCell = index * 4;
                    if (flags[smallsAir[firstSmallAirborneCell - 1]] || flags[smallsAir[firstSmallAirborneCell - 2]] ||
                        flags[smallsAir[firstSmallAirborneCell - 3]] || flags[smallsAir[firstSmallAirborneCell - 4]])
                    {
                        isBlocked = true;
                    }
                    break;
            }

            return isBlocked;
        }
    }
}

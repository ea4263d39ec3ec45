/*
 * Models an island sector on a planet ring that is also an attack target with hit points.
 * ChangeType copies the background sprites and pivot offset from the island prefab chosen by the
 * type's view prefix. CheckView then picks the centre, separated or edge sprite from which
 * neighbouring islands exist. HP comes from Init, or else from the profile's current island HP in
 * Start. SetDamage lowers HP, and at zero it flags the island as dying, notifies targets and asks
 * the planet to kill it. Start subscribes to the sector UI manager's swap events, and OnDestroy
 * unsubscribes and removes the island from the target manager.
 */
using System;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using UnityEngine;
using IoC;

namespace ru.albevex.orbix.world.model.sectors
{
    public class IslandSector : PlanetSector, ITargetBase
    {
        public SpriteRenderer bg;
        
        /// <summary>
        /// ChangeType overwrites these three sprites with the prefab's sprites, so values set on
        /// the instance do not survive a type change.
        /// </summary>
        public Sprite bgSeparated;
        public Sprite bgCenter;
        public Sprite bgLeft;

        /// <summary>
        /// Holds the view prefix from game data, which is also the key used to fetch the island
        /// prefab.
        /// </summary>
        private int spriteId;
        
        /// <summary>
        /// CheckView adds or subtracts this offset when the island forms a two-island group with a
        /// single neighbour.
        /// </summary>
        public Vector3 pivotTwoSectors;

        /// <summary>
        /// Set only by Init. When it is true, Start skips the profile lookup, so Init must run
        /// before Start for its HP to be kept.
        /// </summary>
        private bool isInited;

        private int currentHP;
        private int maxHP;

        [Inject]
        public IGameDataManager GameDataManager { private get; set; }
        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }
        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        public int GetSpriteId()
        {
            return spriteId;
        }

        public override byte GetTypeId()
        {
            return 6;
        }

        public override void ChangeType(int typeId)
        {
            type = (byte)typeId;
            // The type maps to a view prefix in game data, and that prefix selects the prefab
            // whose sprites and pivot are copied below.
            spriteId = GameDataManager.GetIsland(typeId).ViewPrefix;
            
            var prefabController = PrefabManager.GetIsland(spriteId).GetComponent<IslandSector>();
            
            bgSeparated = prefabController.bgSeparated;
            bgCenter = prefabController.bgCenter;
            bgLeft = prefabController.bgLeft;
            
            pivotTwoSectors = prefabController.pivotTwoSectors;

            // The shape is rebuilt only when no building occupies the island. An existing plate
            // instead gets its sprite from the plate prefab keyed by GetTypeId.
            if (building == null)
            {
                CreateShape(form);
            }
            if (plateBuilding != null)
            {
                plateBuilding.GetComponent<SpriteRenderer>().sprite = PrefabManager.GetPlate(GetTypeId()).GetComponent<SpriteRenderer>().sprite;
            }
            // Runs last so that the newly copied sprites and pivot take effect immediately.
            CheckView();
        }

        [Inject]
        public IHintsController HintsController { protected get; set; }

        public void InitPrototypeIsland(IUserPlanet planet, int islandType, int radius)
        {
            Planet = planet;
            // The planet supplies the id. buildingId -1 marks the prototype as having no building.
            id = planet.GetFirstFreeIslandId();
            type = (byte)islandType;
            buildingId = -1;
            this.radius = radius;
            CreateAppearance();
        }

        protected override void Start()
        {
            base.Start();
            SectorUIManager.OnSwapSectorStarted += OnSwapSectorStarted;
            SectorUIManager.OnSwapSectorEnded += OnSwapSectorEnd;
            SectorUIManager.OnSwapOtherSectorStart += OnSwapSectorStarted;
            SectorUIManager.OnSwapOtherSectorEnd += OnSwapSectorEnd;

            // If the profile lookup throws, the exception is swallowed and maxHP and currentHP
            // keep their earlier values, which are zero by default.
            if (!isInited)
            {
                try
                {
                    maxHP = Planet.GetProfileManager().GetCurrentLevelIslandHp();
                    currentHP = maxHP;
                }
                catch
                {
                    //NO-OP
                }
            }
        }

        public void Init(IUserPlanet uPlanet, int hp)
        {
            isInited = true;
            Planet = uPlanet;

            maxHP = hp;
            currentHP = hp;
        }

        void OnDestroy()
        {
            SectorUIManager.OnSwapSectorStarted -= OnSwapSectorStarted;
            SectorUIManager.OnSwapSectorEnded -= OnSwapSectorEnd;
            SectorUIManager.OnSwapOtherSectorStart -= OnSwapSectorStarted;
            SectorUIManager.OnSwapOtherSectorEnd -= OnSwapSectorEnd;

            TargetManager.RemoveIsland(this);
        }

        private void OnSwapSectorStarted(IPlanetSector sector)
        {
            // The check is a reference comparison, so only this island's own swap switches it to
            // the separated sprite while it is dragged.
            if (sector == (IPlanetSector)this)
            {
                bg.sprite = bgSeparated;
            }

        }

        private void OnSwapSectorEnd(IPlanetSector sector)
        {
            if (sector == (IPlanetSector)this)
            {
                // When the swap ends, the planet re-runs the view check for its islands, because
                // neighbour relations may have changed.
                Planet.CheckViewIslands();
            }
        }

        public void CheckView()
        {
            // The position is reset on every call so that the pivot offset below is never applied
            // twice.
            bg.transform.localPosition = Vector3.zero;

            IPlanetSector[] neighbors = Planet.GetNeighboringIslands(Index);
            // Both neighbours present gives the centre sprite and no neighbours gives the
            // separated sprite. With only one neighbour the edge sprite is used, mirrored 180
            // degrees about Y when only neighbours[1] exists.
            if (neighbors[0] != null && neighbors[1] != null)
            {
                bg.sprite = bgCenter;
            }
            else if (neighbors[0] == null && neighbors[1] == null)
            {
                bg.sprite = bgSeparated;
            }
            else if (neighbors[0] != null && neighbors[1] == null)
            {
                bg.sprite = bgLeft;
                bg.transform.localRotation = Quaternion.identity;

                IPlanetSector[] neighborsOfNeighbor = Planet.GetNeighboringIslands(neighbors[0].Index);
                // If the neighbour has no further neighbour at index 0, the pair stands alone and
                // the sprite shifts by pivotTwoSectors. Otherwise it stays at zero.
                if (neighborsOfNeighbor[0] == null)
                {
					bg.transform.localPosition = bg.transform.localPosition + pivotTwoSectors;
                }
            }
            else if (neighbors[0] == null && neighbors[1] != null)
            {
                bg.sprite = bgLeft;
                bg.transform.localRotation = Quaternion.identity;
                bg.transform.Rotate(new Vector3(0, 1, 0), 180);

                IPlanetSector[] neighborsOfNeighbor = Planet.GetNeighboringIslands(neighbors[1].Index);
                // This mirrors the case above, checking the far side at index 1 and shifting in
                // the opposite direction.
                if (neighborsOfNeighbor[1] == null)
                {
					bg.transform.localPosition = bg.transform.localPosition - pivotTwoSectors;
                }
            }
        }

		public override IPlanetSector GetLeftSector()
        {
            // Left is Index + 1 and right is Index - 1. NormalizeIndex on the planet maps the
            // result back into its index range.
            return Planet.GetIsland(Planet.NormalizeIndex(Index + 1));
        }

        public override IPlanetSector GetRightSector()
        {
            return Planet.GetIsland(Planet.NormalizeIndex(Index - 1));
        }

        public override SectorLayerType GetSectorLayerType()
        {
            return SectorLayerType.Island;
        }

        public override bool GetAvailability()
        {
            return true;
        }

        public override bool IsDragging()
        {
            return true;
        }
        
        public float HPInPercent
        {
            // The cast makes this a float division. For example, 30 HP of 120 gives 0.25.
            get { return (float) currentHP/maxHP; }
        }

        public void SetDamage(int damage)
        {
            // Negative damage heals, and the clamp caps the result at maxHP. For example, with
            // maxHP 100, current 90 and damage -20, HP becomes 110 and is then set to 100.
            currentHP -= damage;
            if (currentHP > maxHP)
            {
                currentHP = maxHP;
            }
            
            // A result of zero or below kills the island. Otherwise the tooltip is
            // refreshed.
            if (currentHP <= 0)
            {
                currentHP = 0;
                // The death path runs once, on the first hit that brings HP to 0.
                if (IsDying)
                {
                    return;
                }
                IsDying = true;
                // Other targets are told about the state change before the planet kills the
                // island.
                TargetManager.InformAllTargetsAboutStateChanged(this);
                Planet.KillIsland(this);
            }
            else
            {
                // The HP tooltip is rebuilt with the new fraction on every non-lethal hit.
                HintsController.Reset<BaseBuildingHintInformer>(new IslandHPTooltipItem { pct = HPInPercent }, gameObject);                
            }
        }

        public bool IsEnemy { get; set; }
        public TargetTypeEnum TargetType { get { return TargetTypeEnum.Island; } }
        public float VulnerabilityRadius { get { return 200; } }
        public Vector2 VulnerabilityCenter { get { return transform.position; } }
        public Vector2 GraphicPosition { get { return transform.position; } }
        
        public bool IsDying { get; set; }
        /// <summary>
        /// A dying island cannot be attacked. This becomes true on the lethal hit in SetDamage.
        /// </summary>
        public bool IsUnvailableForAttack { get { return IsDying; } }
        public bool IsOnGround { get { return true; } }
        public bool LowFlying { get { return false; } }
        public Transform Transform { get { return transform; } }
        public bool HasPointer { get; set; }
        
        public void SetPointer()
        {
            if (!HasPointer)
            {
                // The pointer effect is created only while HasPointer is false. Nothing in this
                // class sets it back to false, so only the first call plays an effect unless
                // something outside this class clears the flag.
                var effect = EffectFactory.CreateEffectFromPool<AttackTargetEffect>(gameObject);
                effect.SetTarget(this);
                effect.Play();
                HasPointer = true;
            }
        }

        public void OnTargetStateChanged()
        {
            TargetManager.InformAllTargetsAboutStateChanged(this);
        }
        
        public int CurrentHp() { return currentHP; }
        public int MaxHp() { return maxHP; }
        public int Level() { return Planet.GetProfileManager().GetIslandLevel(); }

        public SectorLayerType GetLayer() { return SectorLayerType.Island; }
        public IPlanetSector GetSector() { return this; }
        public bool IsDynamic { get { return false; } }

        public GameObject GetEffectParentGameObject() { return gameObject; }

        public bool IsInitialized()
        {
            return true;
        }
        
        protected override void PlayEmptySectorSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Island_Select, true);
        }

		public override void LiftSound()
		{

		}

		public override void PutDownSound()
		{
			SoundManager.PlayOnce(SoundTrigger.Island_Stand, true);
		}
        
        
        /// <summary>
        /// The vulnerability buff is ignored, and GetVulnerabilityMultiplier below stays fixed at
        /// 1.
        /// </summary>
        public void AddBuffVulnerability(float duration, float value)
        {
            //NO-OP
        }

        public float GetVulnerabilityMultiplier()
        {
            return 1f;
        }

        public bool[] GetTagMask()
        {
            // The island reports no tags, as an empty mask.
            return new bool[0];
        }
    }
}

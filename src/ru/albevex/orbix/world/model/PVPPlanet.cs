/*
 * Builds a two-player planet from a server Planet structure: sectors are placed around a circle
 * and their server data is overwritten so that only sectors 0 and 14 hold a building, levelled per
 * side from the connection controller. Islands are cleared, and both island target lists are
 * empty. Registered buildings are split into enemy and player targets by their IsEnemy flag, which
 * InitSectors sets from the local player's number. CreateFromStructure runs the steps in order:
 * the camp limits manager is created before SetPvpSectors activates its limit, and sectors exist
 * before the nearest-sector pass.
 */
using System;
using System.Collections.Generic;
using Albevex.Serialization;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;
using ru.albevex.orbix.unils.extensions;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.managers;
using IoC;
using ru.albevex.orbix.world.common;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.network.Soket;
using generated.com.albevex.orbix.clan.structures;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.world.model
{
	public class PVPPlanet : BasePlanet
	{
        public PVPPlanet() : base()
		{
		}

        [Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        [Inject]
        public IAttackTerrainManager AttackTerrainManager { protected get; set; }

        [Inject]
        public IPvpConnectionController PvpConnectionController { protected get; set; }

        public override void CreateFromStructure(Planet planet, ClanMemberWraperStructure clan)
        {
            CreateCampLimitsManager();
            InitSectors(planet, false);
            SetPvpSectors(sectorsCount);
            InitIslands(planet, false);
            InitUndergroundSource(planet.undergroundSources);
            InitCoreAndAtmosphere(planet);
            InitNearestSectors();
        }

        public void SetPvpSectors(int sectorsCount)
        {
            SetAvailableSectors(false);
            campLimitsManager.ActivateLimit();
        }

        public override IProfileManager GetProfileManager()
        {
            return UserProfileManager;
        }

        protected override void InitSectors(Planet planet, bool isUseWorker = true)
        {
            GameObject sParent = GetParent(Settings.PARENT_SECTORS_NAME);
            float currAngle = 0F;
            // sectorsCount is taken from the server array here and drives the angular step below.
            this.sectorsCount = planet.sectors.Length;
            foreach (Sector sector in planet.sectors)
            {
                PlanetSector pSector = MonoBehaviourFactory.Build(() =>
                    {
                        GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.GetSector(sector.type));
                        go.name = Settings.SECTOR_NAME_PREFIX;
                        go.transform.parent = sParent.transform;
                        PlanetHelper.ApplyRotation(go, currAngle, Settings.SECTOR_RADIUS);
                        return go.AddComponent<PlanetSector>();
                    });

                Vector2 pos = new Vector2(pSector.transform.position.x, pSector.transform.position.y);
                float angle = pos.GetAngleByWorldPosition();

                // Each sector advances the angle by an equal share of a full turn; with 20 sectors
                // the step is 2π/20 ≈ 0.314 rad.
                currAngle += 2f * Mathf.PI / sectorsCount;

                // The array slot comes from the sector's world angle, not from its position in the
                // server list, so sectors[index] and pSector.Index agree with where the sector
                // actually sits.
                int index = GetSectorIndex(angle);
                pSector.Index = index;

                this.sectors[index] = pSector;

                // The enemy side is the sector owned by the other player: 14 for player 0, 0 for player 1.
                bool isEnemy = index == (PvpConnectionController.PlayerNum == 1 ? 0 : 14);

                // The server structure is mutated in place, stripping decorations, form and
                // obstacle before InitFromStructure reads it, so these sectors show none of them
                // whatever the server sent.
                sector.backDecoration = 0;
                sector.form = 0;
                sector.frontDecoration = 0;
                sector.obstacle = 0;

                // Sectors 0 and 14 get building id 0 in category 1; player 0 owns sector 0 and
                // player 1 owns sector 14, so the owner's sector takes PlayerTHLVL and the other
                // takes EnemyTHLVL.
                if(index == 0 || index ==14)
                {
                    sector.buildingId = 0;
                    sector.categoryId = 1;
                    if (PvpConnectionController.PlayerNum == 0 && index == 0 || PvpConnectionController.PlayerNum == 1 && index == 14)
                        sector.buildingLevel = (byte)PvpConnectionController.PlayerTHLVL;
                    else
                        sector.buildingLevel = (byte)PvpConnectionController.EnemyTHLVL;
                }
                else
                {
                    // Every other sector gets building id -1 and no category, leaving it without a
                    // building.
                    sector.buildingId = -1;
                    sector.categoryId = 0;
                    sector.buildingLevel = 0;
                }

                pSector.InitFromStructure(sector, this);
                pSector.CreateChilds(Settings.SECTOR_RADIUS);

                // Only buildings with a non-zero level are added to the building lists that the
                // target queries read; level-0 ones just get OnBuildFinished hooked when
                // isUseWorker is true, and CreateFromStructure passes false.
                if (pSector.HasBuilding())
                {
                    IBuilding b = pSector.GetBuilding();
                    b.IsEnemy = isEnemy;
                    if (b.GetLevel() != 0)
                        AddBuilding(b.GetBuildingType(), b);
                    else
                    if (isUseWorker)
                        b.OnActionFinished += OnBuildFinished;
                }
            }
        }
        /// <summary>
        /// Empty override: sector view checks do nothing on this planet.
        /// </summary>
        public override void CheckViewSectors()
        {
        }

        /// <summary>
        /// Sets one islands slot to null per entry in islandsLayer1, so the islands array must be
        /// at least that long, then refreshes the island view.
        /// </summary>
        protected override void InitIslands(Planet planet, bool isUseWorker = true)
        {
            int i = 0;
            foreach (Sector sector in planet.islandsLayer1)
            {
                islands[i] = null;
                i++;
            }
            CheckViewIslands();
        }

        /// <summary>
        /// Walks every building list and keeps those whose target base is flagged enemy; together
        /// with GetAllPlayerBuildings this covers each registered building exactly once.
        /// </summary>
        public override List<ITargetBase> GetAllEnemyBuildings()
        {
            List<ITargetBase> targets = new List<ITargetBase>();

            foreach (List<IBuilding> buildings in this.buildings.Values)
            {
                foreach (var building in buildings)
                {
                    if (building.GetTargetBase().IsEnemy)
                        targets.Add((ITargetBase)building);
                }
            }

            return targets;
        }

        public override List<ITargetBase> GetAllPlayerBuildings()
        {
           List<ITargetBase> targets = new List<ITargetBase>();

            foreach (List<IBuilding> buildings in this.buildings.Values)
            {
                foreach (var building in buildings)
                {
                    if (!building.GetTargetBase().IsEnemy)
                        targets.Add((ITargetBase)building);
                }
            }

            return targets;
        }

        /// <summary>
        /// A fresh empty list is returned on each call, so callers may modify it.
        /// </summary>
        public override List<ITargetBase> GetAllPlayerIslands()
        {
            return new List<ITargetBase>();
        }
        public override List<ITargetBase> GetAllEnemyIslands()
        {
            return new List<ITargetBase>();
        }
    }
}

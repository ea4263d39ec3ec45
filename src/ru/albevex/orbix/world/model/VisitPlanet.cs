/*
 * Builds another player's planet for a visit, using the enemy profile manager, and places friend
 * help tooltips on it. CreateFromStructure runs the shared BasePlanet init steps, adds sector
 * selection without a swapper and creates the enemy environment. InitFriendHelpTooltips then
 * starts one hint for each boost item, on the matching underground source or building.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.selection;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;
using  ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;

namespace ru.albevex.orbix.world.model
{
    public class VisitPlanet : BasePlanet
    {
        [IoC.Inject]
        public IEnemyProfileManager EnemyProfileManager { protected get; set; }

        [IoC.Inject]
        public IHintsController HintsController { protected get; set; }
		/// <summary>
		/// Help energy count received together with the boost items.
		/// </summary>
		public int CountHelpFriendEnergy;

		public override void CreateFromStructure(Planet planet, ClanMemberWraperStructure clan)
        {
            CreateCampLimitsManager();
            CreateBuilder();
            InitSectors(planet, true);
            InitAlchemist(planet);
            InitBarracks(planet);
            InitIslands(planet, true);
            InitUndergroundSource(planet.undergroundSources);
            InitProductionBuildingsCollectors(planet);
            InitCoreAndAtmosphere(planet);
            InitBattleDeckCamp(planet);
            InitClanCastle(planet, clan);
            InitBuilderPosition();
            InitShield(planet);
            SetAvailableSectors(false);
            MonoBehaviourFactory.Build(() => { return gameObject.AddComponent<PlanetSectorSelection>();});
            InitNearestSectors();
            EnvironmentManager.CreateEnemyPlanetEnvironment(gameObject, this);
			InitTargetType(true);
		}
        
        public override IProfileManager GetProfileManager()
        {
            return EnemyProfileManager;
        }

		public void InitFriendHelpTooltips(List<FriendBoostItem> boostItems, int helpEnergy)
		{
			CountHelpFriendEnergy = helpEnergy;
			foreach (var item  in boostItems)
			{
				var sectorId = item.sectorId;
				// The operation is passed to each hint as a short number.
				var type = (short) item.operation;
				var layer = item.layer;

				// Each boost kind picks its own tooltip type and target object; any other
				// operation gets no hint.
				if (item.operation == FriendBoostTypeEnum.GENERATE_UNDERGROUND_SOURCE)
				{
					var undergroundSource = GetUndergroundSource(sectorId) as PlanetUndergroundSource;
					// This hint is attached to the source's own GameObject rather than to a
					// building.
					HintsController.Start(new BoostFriendTooltipUndergroundSource()
					{
						Layer = layer,
						Operation = type,

						SectorIndex = sectorId
					}, undergroundSource.gameObject);
				}
				else if (item.operation == FriendBoostTypeEnum.BOOST_TRAINING)
				{
					PlanetSector sector = null;
					// Layer 0 looks the sector up among the main sectors and any other layer among
					// the islands; the hint goes on that sector's building.
					if (layer == 0)
					{
						sector = GetSectorById(sectorId);
					}
					else
					{
						sector = GetIslandById(sectorId);
					}
					var building = sector.GetBuilding();
					HintsController.Start(new BoostFriendTooltipArmy()
					{
						Layer = layer,
						Operation = type,

						SectorIndex = sectorId
					}, building.GetGameObject());
					
				}
				else if (item.operation == FriendBoostTypeEnum.BOOST_UPGRADE)
				{
					PlanetSector sector = null;
					if (layer == 0)
					{
						sector = GetSectorById(sectorId);
					}
					else
					{
						sector = GetIslandById(sectorId);
					}
					var building = sector.GetBuilding();
					HintsController.Start(new BoostFriendTooltipBuildings()
					{
						Layer = layer,
						Operation = type,

						SectorIndex = sectorId
					}, building.GetGameObject());
				}
			}
		}
	}
}

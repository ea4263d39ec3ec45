/*
 * Shows an underground resource source with a countdown timer, a progress bar for its type and
 * connector visuals that link it to a production building it boosts. CreateFromStructure must run
 * before the other methods, since it sets currentType and currentSourceInfo, which they read. Each
 * Tick removes one second, refreshes the bar and hides the connectors once the time has run out.
 * While a matching building is connected and time remains, GetProductionBoostMultiplier returns
 * the shared multiplier. Selecting a core through the sector UI shows the remaining time in a
 * label.
 */
using System;
using IoC;
using System.Collections.Generic;
using Assets.src.ru.albevex.orbix.world.effects;
using generated.com.albevex.orbix.messages.server;
using Albevex.Serialization;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using UnityEngine;

namespace ru.albevex.orbix.world.model
{
    public class PlanetUndergroundSource : MonoBehaviour, IUndergroundSource
    {
        /// <summary>
        /// Static, so shared by every source; it is loaded once from common data, and 0 means it
        /// has not been loaded yet.
        /// </summary>
        private static int productionBoostMultiplier;
        private float timeLeftS;
        /// <summary>
        /// Also static and lazily loaded; it is the divisor in GetProgressSource, so it has to be
        /// loaded before any progress is computed.
        /// </summary>
        private static int maxSourceDurationS = 0;
        public List<SourceInfo> sourceInfos;
        private common.UndergroundSourceType currentType;
        private SourceInfo currentSourceInfo;
        public Transform goldConnector;
        public Transform fishConnector;
        public Transform meatConnector;
        public Transform breadConnector;
        public Transform ironConnector;
        public Transform stoneConnector;
        public Transform woodConnector;
        /// <summary>
        /// Filled in Awake, keyed by production building type; ShowConnect indexes it directly, so
        /// a building type that currentType accepts but that is missing here throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<BuildingType, Transform> connectors = new Dictionary<BuildingType, Transform>();
        public UILabel timeLeftLbl;

        [Serializable]
        public class SourceInfo
        {
            public SourceType type;
            public UIProgressBar progressBar;
            public GameObject root;
        }

        /// <summary>
        /// The numeric values are compared with currentType.TypeId by a cast in
        /// CreateFromStructure, so they must match the server's type ids.
        /// </summary>
        public enum SourceType : byte
        {
            Gold = 1,
            Water = 0,
            Material = 2
        }

        public bool IsConnect { get; private set; }

        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public IEffectFactory EffectFactory { private get; set; }

        [Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        [Inject]
        public ISoundManager SoundManager { private get; set; }

        void Awake()
        {
            MonoInjection.Inject(this);
            connectors.Add(BuildingType.GoldMine, goldConnector);
            connectors.Add(BuildingType.FishFarm, fishConnector);
            connectors.Add(BuildingType.MeatFarm, meatConnector);
            connectors.Add(BuildingType.BreadFarm, breadConnector);
            connectors.Add(BuildingType.IronFarm, ironConnector);
            connectors.Add(BuildingType.StoneFarm, stoneConnector);
            connectors.Add(BuildingType.WoodFarm, woodConnector);
        }

        void Start()
        {
            SectorUIManager.OnTerrainSelected += OnTerrainSelected;
            SectorUIManager.OnTerrainUnselected += OnTerrainUnselected;
        }

        private void OnDestroy()
        {
            // Unsubscribes so the UI manager stops calling back into a destroyed object; the null
            // check covers a source whose injection never ran.
            if (SectorUIManager != null)
            {
                SectorUIManager.OnTerrainSelected -= OnTerrainSelected;
                SectorUIManager.OnTerrainUnselected -= OnTerrainUnselected;
            }
        }

        private void OnTerrainUnselected()
        {
            timeLeftLbl.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only a selected core shows the label; any other selection leaves it as it was.
        /// </summary>
        private void OnTerrainSelected()
        {
            ISelectedObj selectObj = SectorUIManager.GetSelectedObj();
            if (selectObj is ICore)
            {
                timeLeftLbl.text = AlbevexHelper.GetTimeSingle(timeLeftS);
                timeLeftLbl.gameObject.SetActive(true);
            }
        }

        private void ChackMaxSource()
        {
            if (maxSourceDurationS == 0)
            {
                maxSourceDurationS = (int) GameDataManager.GetCommonData("maxSourceDurationS");
            }
        }

        private void ChackProductionBoostMultiplier()
        {
            if (productionBoostMultiplier == 0)
            {
                productionBoostMultiplier = (int) GameDataManager.GetCommonData("ProductionBoostMultiplier");
            }
        }

        public int GetProductionBoostMultiplier(BuildingType building)
        {
            // For example, with a loaded multiplier of 2, a connectable building and 10 s left it
            // returns 2; once timeLeftS reaches 0 it returns 1.
            return currentType.IsConnectBuilding(building) && GetProgressSource() > 0 ? productionBoostMultiplier : 1;
        }

        /// <summary>
        /// Returns full duration minus remaining seconds, i.e. seconds elapsed: with a duration of
        /// 3600 and 600 left it returns 3000; the duration is read from common data on every call.
        /// </summary>
        public int GetTimeLeft()
        {
            return (int) GameDataManager.GetCommonData("maxSourceDurationS") - (int) timeLeftS;
        }

        /// <summary>
        /// Restores the full duration and redraws the bar, but does not show the connectors again.
        /// </summary>
        public void ReSetSource()
        {
            timeLeftS = (int) GameDataManager.GetCommonData("maxSourceDurationS");
            ChackProgressBar();
        }

        public void CreateFromStructure(generated.com.albevex.orbix.messages.structures.UndergroundSource source, PlanetSector planetSector)
        {
            // Statics are loaded first because the progress bar at the end divides by
            // maxSourceDurationS.
            ChackMaxSource();
            ChackProductionBoostMultiplier();
            timeLeftS = source.timeLeft;
            currentType = common.UndergroundSourceType.UndergroundSourceTypes[source.type];

            // Only the SourceInfo whose type matches the source is shown and becomes current; all
            // others are hidden.
            foreach (SourceInfo info in sourceInfos)
            {
                if (info.type == (SourceType)currentType.TypeId)
                {
                    currentSourceInfo = info;
                    info.root.SetActive(true);
                }
                else
                    info.root.SetActive(false);
            }

            if (planetSector.GetBuilding() != null)
                ShowConnect(planetSector.GetBuilding(), true);
            else
                HideAllConnectors();

            ChackProgressBar();
        }

        public void HideAllConnectors()
        {
            foreach (var connector in connectors)
            {
                connector.Value.gameObject.SetActive(false);
            }
            IsConnect = false;
        }

        public void ShowConnect(IBuilding building, bool isOnStart = false)
        {
            BuildingType buildingType = building.GetBuildingType();
            // Everything is hidden first, so at most one connector is ever visible, and none if
            // the building does not match or the source is spent.
            HideAllConnectors();
            if (currentType.IsConnectBuilding(buildingType) && GetProgressSource() != 0)
            {
                // isOnStart suppresses the sound and the floating message, so loading a planet is
                // silent and only a later connection announces the boost.
                if (!isOnStart)
                {
                    ResourceType ResType = BuildingType.GetResourceTypeByProductionBuilding(buildingType);
                    switch (ResType.Category)
                    {
                        case ResourceCategory.ConstructionMaterial:
                            SoundManager.PlayOnce(SoundTrigger.Production_Boost_Material);
                            break;
                        case ResourceCategory.Food:
                            SoundManager.PlayOnce(SoundTrigger.Production_Boost_Food);
                            break;
                        case ResourceCategory.Gold:
                            SoundManager.PlayOnce(SoundTrigger.Production_Boost_Gold);
                            break;
                    }
    
                    ResourcesCoreEffect resCoreEf = EffectFactory.CreateEffectFromPool<ResourcesCoreEffect>(gameObject);
                    resCoreEf.ShowMessage(Localization.Get("AddPowerProductionBuildingLbl"), false);
                }
                connectors[buildingType].gameObject.SetActive(true);
                EffectFactory.CreateEffect<ConnectedEffect>(transform.gameObject).Play();
                IsConnect = true;
            }
        }

        public void Tick()
        {
            // timeLeftS drops by 1 per call; with 1 s left this call brings it to 0, and the next
            // call hides the connectors if they are shown.
            if (timeLeftS != 0)
                timeLeftS--;
            else if (IsConnect)
                HideAllConnectors();

            ChackProgressBar();
        }

        private float GetProgressSource()
        {
            // Float division, since timeLeftS is a float: 1800 left of 3600 gives 0.5.
            return timeLeftS / maxSourceDurationS;
        }

        private void ChackProgressBar()
        {
            currentSourceInfo.progressBar.value = GetProgressSource();
        }

        public void OnClick()
        {
            // The popup key is the prefix plus the enum name, e.g. "PlanetUndergroundSourceGold".
            MainMenuController.Instance.ShowPopUpInfo(currentSourceInfo.progressBar.transform.parent.position, "PlanetUndergroundSource" + currentSourceInfo.type.ToString());
        }
    } 
}

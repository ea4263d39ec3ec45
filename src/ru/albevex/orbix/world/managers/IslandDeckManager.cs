/*
 * Tracks the player's island card count and drives island upgrades. After injection it subscribes
 * to the game manager's planet-loaded event. When a planet loads in the Building state, it asks
 * the battle deck manager whether the current island level data allows an update, and if so shows
 * a card tooltip on the Armory building. Upgrade sends a server message, deducts the research card
 * cost locally and then raises the profile's island level.
 */
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.structures;
using IoC;
using Albevex.Serialization;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class IslandDeckManager : IIslandDeckManager, IInitialize
    {
        /// <summary>
        /// Set from the planet structure in Init and changed by AddCard; nothing clamps it, so it
        /// can go negative.
        /// </summary>
        private int islandCardCount;

        public IslandDeckManager()
        {
        }

        [Inject]
        public IUserProfileManager UserProfileManager
        {
            private get;
            set;
        }

        [Inject]
        public IGameDataManager GameDataManager
        {
            private get;
            set;
        }

        [Inject]
        public IConnection MainConnection
        {
            private get;
            set;
        }

        [Inject]
        public IGameManager GameManager
        {
            private get;
            set;
        }

        [Inject]
        public IBattleDeckManager BattleDeckManager
        {
            private get;
            set;
        }

        private IUserPlanet Planet
        {
            get { return UserProfileManager.GetProfile().Planet; }
        }

        public void OnInject()
        {
            GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
        }

        /// <summary>
        /// Removes the handler added in OnInject, so the two must stay paired.
        /// </summary>
        private void OnDestroy()
        {
            GameManager.OnAfterPlanetLoaded -= OnAfterPlanetLoaded;
        }

        private void OnAfterPlanetLoaded()
        {
            if (GameManager.GetCurrentState() == GameState.Building)
            {
                CheckCardTooltip();
            }
        }

        public void Init(Planet structure)
        {
            SetCard(structure.islandsCardCount);
        }

        public IslandData GetData()
        {
            return GameDataManager.GetIsland(UserProfileManager.GetIslandLevel());
        }


        public int GetCardCount()
        {
            return islandCardCount;
        }

        public void AddCard(int count)
        {
            islandCardCount += count;
            // A negative total is only logged and is kept as it is; for example, 3 cards plus -5
            // leaves -2.
            if (islandCardCount < 0)
            {
                Debug.LogError(" Неправильное значение islandCardCount");
            }
        }

        public void SetCard(int count)
        {
            islandCardCount = count;
        }

        public void Upgrade()
        {
            MainConnection.SendMessage(new UpgradeIslands());
            // The cost is read from the next level's data, falling back to the current level when
            // GetIsland returns null; at level 4 it uses level 5's ResearchCardCount.
            var data = GameDataManager.GetIsland(UserProfileManager.GetIslandLevel() + 1);
            if (data == null)
            {
                data = GameDataManager.GetIsland(UserProfileManager.GetIslandLevel());
            }

            AddCard(-data.ResearchCardCount);
            // The level rises only after the deduction, so the lookups above still see the
            // pre-upgrade level.
            UserProfileManager.AddIslandLevel();
        }

        public void CheckCardTooltip()
        {
            if (IsValidForUpdate(GetData()))
            {
                var building = Planet.GetBuilding(BuildingType.Armory);
                if (building != null)
                {
                    ((ArmoryBuilding) building).ShowCardTooltip();
                }
            }
        }

        public bool IsValidForUpdate(IslandData islandData)
        {
            return BattleDeckManager.IsValidForUpdate(islandData);
        }
    }
}

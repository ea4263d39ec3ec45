/*
 * Represents a removable obstacle on a planet sector, identified by a short id. The id keys its
 * data, removal cost, reward and select sound in the game data manager. Removal runs as a timed
 * action of the base class: StartDestruction tells the server and starts the countdown,
 * CancelDestruction tells the server and stops it, and BoostDestruction tells the server and
 * finishes at once. Finishing clears the obstacle from its sector, credits the reward to the
 * planet's profile and stops the action. InitFromStructure must be called first, because it sets
 * the id and parent sector that the other members read.
 */
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.client;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings
{
    public class Obstacle : ActiveSectorObject, IObstacle
    {
        [IoC.Inject]
        public IConnection MainConnection { protected get; set; }

        [IoC.Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [IoC.Inject]
        public IActionManager ActionManager { protected get; set; }

        private short id;

        public void InitFromStructure(short id, IPlanetSector sector)
        {
            this.id = id;
            this.ParentSector = sector;
            // If the builder manager is working on this sector, the countdown resumes with the
            // builder's remaining time, truncated to whole units.
            if (BuilderManager.Sector == sector)
                LoadAction(GetData().RemovalTime, (int)BuilderManager.LeftTime);
        }

        public short GetID()
        {
            return id;
        }


        public string GetObstacleType()
        {
            return GameDataManager.GetObstacleData(id).Type;
        }

        public ObstacleData GetData()
        {
            return GameDataManager.GetObstacleData(id);
        }

        public ResourceMap GetRemovalCost()
        {
            return GameDataManager.GetObstacleRemovalCost(id);
        }

        public ResourceMap GetReward()
        {
            return GameDataManager.GetObstacleReward(id);
        }



        protected override void FinishAction()
        {
            // The obstacle is removed from the sector before the reward is credited, and the
            // action is stopped only after the base finish has run.
            ParentSector.DestroyObstacle();
            GetProfileManager().ChangeStored(GetReward());
            base.FinishAction();
            StopAction();
        }

        public override void BoostAction()
        {
            BoostDestruction();
        }

        public override string GetName()
        {
            return GetData().Type;
        }

        public override ResourceMap GetActionCost()
        {
            return GetRemovalCost();
        }

        public override void PlaySelectSound()
        {
            // Ids 1 to 5 play the plant sound, 6 and 7 the stone sound, and 8 the skeleton sound.
            // Any other id plays nothing.
            if (id >= 1 && id <= 5)
            {
                SoundManager.PlayOnce(SoundTrigger.Plant_Select, true);
            }
            else if (id > 5 && id <= 7)
            {
                SoundManager.PlayOnce(SoundTrigger.Stone_Select, true);
            }
            else if (id == 8)
            {
                SoundManager.PlayOnce(SoundTrigger.Skeleton_Select, true);
            }
        }

        #region Client message
        public void BoostDestruction()
        {
            // The layer and sector id identify the obstacle to the server. The same pair is used
            // in all three removal messages.
            var m = new BoostRemoveObstacle()
            {
                layer = (byte)ParentSector.GetSectorLayerType(),
                sectorId = ParentSector.GetId()
            };
            MainConnection.SendMessage(m);

            // Finishes locally right after sending, without waiting for a server reply.
            FinishAction();
        }

        public void StartDestruction()
        {
            var m = new RemoveObstacle()
            {
                layer = (byte)ParentSector.GetSectorLayerType(),
                sectorId = ParentSector.GetId()
            };

            MainConnection.SendMessage(m);

            // The countdown always restarts from the full RemovalTime.
            leftSecondsToAction = GetData().RemovalTime;
            StartAction();
        }

        public void CancelDestruction()
        {
            var m = new CancelRemoveObstacle()
            {
                layer = (byte)ParentSector.GetSectorLayerType(),
                sectorId = ParentSector.GetId()
            };

            MainConnection.SendMessage(m);

            StopAction();
        }

        public void TryStartDestruction()
        {
            // Starts removal through the action manager's RemoveObstacleAction instead of calling
            // StartDestruction directly.
            ActionManager.RunAction<RemoveObstacleAction>();
        }
        #endregion

        protected override IProfileManager GetProfileManager()
        {
            // Uses the profile of the planet that owns the sector, so ParentSector must already be
            // set.
            return ParentSector.Planet.GetProfileManager();
        }
    }
}

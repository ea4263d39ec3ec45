/*
 * Base for battle actions that fire at a set time. Init stores a position, a trigger time and an
 * integer parameter, and CheckTime tells a caller when that time is reached. Each subclass does
 * its work in PerformAction using the injected managers.
 */
using UnityEngine;
using ru.albevex.orbix.network.Soket;

namespace ru.albevex.orbix.attack
{
    public abstract class BattleEvent
    {
        [IoC.Inject]
        public IAttackManager AttackManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public world.common.IGameDataManager GameDataManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public world.managers.IUserProfileManager UserProfileManager
        {
            protected get;
            set;
        }
        [IoC.Inject]
        public ISpawnUnitManager SpawnUnitManager
        {
            protected get;
            set;
        }

        public float Time { get; protected set; }

        protected int actionParameter;
        protected Vector2 position;

        public void Init(Vector2 position, float time, int actionParameter)
        {
            this.position = position;
            this.Time = time;
            this.actionParameter = actionParameter;
        }

        /// <summary>
        /// The check is inclusive: an event set for 12.0 is due when currentTime is exactly 12.0.
        /// </summary>
        public bool CheckTime(float currentTime)
        {
            return currentTime >= Time;
        }

        public abstract void PerformAction();
    }
}

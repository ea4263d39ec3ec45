/*
 * Spawns a clan castle's stored defender units one at a time, using a repeating cooldown as the
 * clock. Start sets the attack manager's clan-castle flag and makes the first SpawnUnit call. Each
 * call spawns the next unit from the castle's list and schedules the following call through the
 * cooldown manager. ForceStop removes the pending cooldown, which ends the chain.
 */
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class ClanCastleAttackState : BaseUnitState, IAttackState
    {
        #region Inject

        [Inject]
        public IAttackManager AttackManager { protected get; set; }
        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }
        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }
        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        #endregion

        protected int currentUnitIndex;

        protected ICooldownItem spawnUnitsCooldown;

        public ClanCastleAttackState()
        {
        }

        public void SetWeapon(IBattleController battleController) { }

        public void SetTarget(ITargetBase targetBase) { }

        #region IAttackState implementation

        public void FreezAndForceStop()
        {
            ForceStop();
        }

        #endregion

        #region BaseState implementation

        public override void Start()
        {
            AttackManager.IsUseClanCastleUnits = true;
            SpawnUnit();
        }

        public override void Update()
        {

        }

        public override void ForceStop()
        {
            CooldownManager.RemoveCooldown(spawnUnitsCooldown);
        }

        #endregion

        protected Transform transform { get { return controller.GetTargetBase().Transform; } }

        /// <summary>
        /// The chain ends when the list is null or used up, because the method then returns before
        /// scheduling another cooldown. Example: Units [1, 4, 2] spawns 1, skips 4 but still
        /// schedules, spawns 2, and the fourth call ends it.
        /// </summary>
        protected void SpawnUnit()
        {
            var building = controller.GetTargetBase() as IArmyBuilding;
            if (building.Units == null || currentUnitIndex >= building.Units.Count)
                return;

            int unit = building.Units[currentUnitIndex++];
            if (unit != 4)
            {
                int unitLevel = Profiles.CurrentProfile.GetProfileManager().GetUnitLevel(unit);
                SpawnUnitManager.SpawnDefenderUnit(unit, transform.position, controller.GetTargetBase().GetLayer() == SectorLayerType.Island, unitLevel);
            }
            // Passing SpawnUnit as the callback is what repeats the spawning. The handle is kept
            // so ForceStop can remove it.
            spawnUnitsCooldown = CooldownManager.AddCooldown(GameDataManager.GetAttackData("CooldownSpawnUnitsClanCastle"), null, SpawnUnit, 0f, 1f);
        }
    }
}

/*
 * Gives a defense building its combat behaviour. After a planet loads in the attack state,
 * InitAttackScript attaches weapon controller components, picked by type name from weapon data,
 * and starts a once-per-second self-damage loop through the cooldown manager. The weapon id is
 * shared state read by the stat getters, which look up weapon data at the current, next or last
 * level to report range, blind spot, splash radius and damage per second. StartInit creates the
 * range effect manager and the planet-loaded subscription that OnDestroy later disposes and
 * removes.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using UnityEngine;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.world.model.buildings
{
    public class DefenseBuilding : Building, IDefenseBuilding
    {
        [IoC.Inject]
        public src.Interfaces.ISectorUIManager SectorUiManager { private get; set; }

        [IoC.Inject]
        public IoC.IContainer Container { private get; set; }
        [IoC.Inject]
        public IPvpConnectionController PvpConnectionController { protected get; set; }

        /// <summary>
        /// MainController holds the controller added for mainWeaponId. OtherController holds the
        /// last controller added for any other id, which comes from the ParallelMachineId chain.
        /// </summary>
        public IDefenseBuildingController MainController { get; private set; }
        public IDefenseBuildingController OtherController { get; private set; }
        /// <summary>
        /// Set at the very start of InitAttackScript, even when the level check returns early;
        /// OnDestroy reads it to decide whether to notify AttackTerrainManager.
        /// </summary>
        public bool IsInitAttack { private set; get; }

        private RangeEffectManager range;
        private int mainWeaponId;
        private int mainWeaponLvl;
        /// <summary>
        /// HP passed to SetDamage on every CicleDamage call; computed in InitAttackScript from max
        /// HP.
        /// </summary>
        private int cicleDamageHP;
        /// <summary>
        /// Handle to the pending self-damage cooldown, kept so OnDestroy can cancel it.
        /// </summary>
        private ICooldownItem cicleDamageCooldown;

        public void ChangeWeapon(int weponId)
        {
            // Only stores the id; controllers already attached stay as they are until the next
            // AddMachine.
            mainWeaponId = weponId;
        }

        public int GetWeaponId()
        {
            return mainWeaponId;
        }

        public int GetWeaponLvl()
        {
            return mainWeaponLvl;
        }

        protected override void StartInit()
        {
            base.StartInit();

            range = new RangeEffectManager();
            GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;

            range.Initialize(Container, this);

        }

        void OnAfterPlanetLoaded()
        {
            // The attack setup runs only when gameObject is not null and the game is in the Attack
            // state.
            if (!Equals(gameObject, null) && GameManager.GetCurrentState() == GameState.Attack)
                InitAttackScript();
        }

        /// <summary>
        /// Passing -1 for weaponId means the stored weapon is used at the level the profile reports
        /// for it, and weaponLvl is not used for the machine.
        /// </summary>
        public void InitAttackScript(int weaponId = -1, int weaponLvl = -1)
        {
            IsInitAttack = true;

            // The level is stored before the level check, so a building at level 0 still keeps it.
            if (weaponLvl != -1)
            {
                mainWeaponLvl = weaponLvl;
            }

            // Buildings at level 0 or below get no controllers and no self-damage loop.
            if (GetLevel() <= 0)
                return;

            var idleController = GetComponentInChildren<IdleBuildingAnimationController>();
            if (idleController != null)
            {
                idleController.StopIdle();
            }


            if (weaponId == -1)
            {
                AddMachine(mainWeaponId, GetProfileManager().GetWeaponLevel(mainWeaponId));
            }
            else
            {
                // ChangeWeapon runs first so that AddMachine sees id equal to mainWeaponId and
                // assigns MainController.
                ChangeWeapon(weaponId);
                AddMachine(weaponId, weaponLvl);
            }
            

            float damageFixCoef = IsEnemy ? PvpConnectionController.defDemageEnemyCoef : PvpConnectionController.defDemagePlayerCoef;
            // With MaxHp 1000 and a coefficient of 1, this gives 1000 * 1 / 50 = 20 HP per call,
            // which is 1/50 of max HP. The int cast truncates the result.
            cicleDamageHP = (int)((float)MaxHp() * damageFixCoef / 50f);
            // The first call applies damage immediately and then schedules the next call.
            CicleDamage();
        }

        private void AddMachine(int id, int lvl)
        {
            var data = GameDataManager.GetWeapon(id, lvl);
            // The controller type name is built from the weapon data's MainMachine inside the
            // ru.albevex.orbix.world.units namespace. Type.GetType with a namespace-qualified name
            // only searches the calling assembly and mscorlib.
            var machine = gameObject.AddComponent(System.Type.GetType("ru.albevex.orbix.world.units." + data.MainMachine)) as IDefenseBuildingController;
            // The building and weapon config are set before Initialize and InitializeStates, which
            // may depend on them.
            machine.SetBuilding(this);
            machine.SetWeaponConfig(data);
            machine.Initialize();
            machine.InitializeStates();
            if (mainWeaponId == id)
            {
                MainController = machine;
                mainWeaponLvl = lvl;
            }
            else
                OtherController = machine;
            // Follows the ParallelMachineId chain recursively, adding each linked machine at the
            // same level, until an entry holds -1.
            if (data.ParallelMachineId != -1)
                AddMachine(data.ParallelMachineId, lvl);
        }
        public void DeactivateAttackScript()
        {
            // Removes every controller component, main and parallel. MainController and
            // OtherController keep their references.
            var machines = GetComponents<IDefenseBuildingController>();
            foreach (var machine in machines)
            {
                Destroy(machine as MonoBehaviour);
            }
        }

        protected WeaponData GetMainWeapon()
        {
            // Reads the level from the profile, not from mainWeaponLvl.
            var wlvl = GetProfileManager().GetWeaponLevel(mainWeaponId);
            var data = GameDataManager.GetWeapon(mainWeaponId, wlvl);
            return data;
        }

        protected WeaponData GetNextLevelMainWeapon()
        {
            var wlvl = GetProfileManager().GetWeaponLevel(mainWeaponId);
            var nextLvl = GameDataManager.GetWeapon(mainWeaponId, wlvl + 1);
            // Falls back to the current level when no next-level data exists, so at max level next
            // equals current.
            return GameDataManager.GetWeapon(mainWeaponId, wlvl + 1) ?? GameDataManager.GetWeapon(mainWeaponId, wlvl);
        }

        protected WeaponData GetLastLevelMainWeapon()
        {
            return GameDataManager.GetWeaponLastLvl(mainWeaponId);
        }

        public float GetAttackRange()
        {
            return GetMainWeapon().AttackRange;
        }

        public float GetBlindSpot()
        {
            return GetMainWeapon().BlindSpot;
        }

        public float GetSplashRadius()
        {
            return GetMainWeapon().SplashRadius;
        }

        public string GetTargetTypes()
        {
            return this.GetBuildingData<DefenseBuildingData>().TargetTypes;
        }

        public float GetDamagePerSecond()
        {
            // AttackDamage divided by AttackSpeed, then rounded: 50 damage with speed 1.5 gives
            // 33.3, which rounds to 33.
            return Mathf.RoundToInt(GetMainWeapon().AttackDamage / GetMainWeapon().AttackSpeed);
        }

        public float GetNextLevelDamagePerSecond()
        {
            return Mathf.RoundToInt(GetNextLevelMainWeapon().AttackDamage / GetNextLevelMainWeapon().AttackSpeed);
        }

        public float GetLastLevelDamagePerSecond()
        {
            return Mathf.RoundToInt(GetLastLevelMainWeapon().AttackDamage / GetLastLevelMainWeapon().AttackSpeed);
        }

        public void CreateRangeEffect()
        {
            range.CreateRange();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Disposes the range manager that StartInit created.
            range.Dispose();
           
            GameManager.OnAfterPlanetLoaded -= OnAfterPlanetLoaded;

            if (IsInitAttack)
            {
                // The attack terrain manager is told the sector index only when the attack script
                // was set up.
                AttackTerrainManager.OnDestroyBuilding(this.GetSector().Index);
            }
            // Cancelling the cooldown stops CicleDamage from running again after destruction.
            if (cicleDamageCooldown != null && CooldownManager != null)
                CooldownManager.RemoveCooldown(cicleDamageCooldown);
        }

        public override TargetTypeEnum TargetType
        {
            get { return TargetTypeEnum.DefenseBuilding; }
        }

        protected override void OnChangeLevel()
        {
            base.OnChangeLevel();
            // Reaching level 1 assigns the building data's default weapon. Later level changes
            // keep the chosen weapon.
            if (GetLevel() == 1)
            {
                var defaultWeapon = this.GetBuildingData<DefenseBuildingData>().GetDefaultWeapon();
                ChangeWeapon(defaultWeapon);
            }
        }

        protected override void FinishAction()
        {
            // Redraws the range effect when an action finishes while the sector is selected.
            if (GetSector().IsSelected)
            {
                CreateRangeEffect();
            }
            base.FinishAction();
        }

        void CicleDamage()
        {
            // In prototype sectors the loop ends here: no damage is applied and no further
            // cooldown is scheduled.
            if (GetSector().IsPrototype)
                return;
            SetDamage(cicleDamageHP);
            // Reschedules itself with a duration of 1, so damage repeats until the building is
            // destroyed or sits in a prototype sector.
            cicleDamageCooldown = CooldownManager.AddCooldown(1, null, CicleDamage);
        }
    }
}

/*
 * Controls one combat unit's targeting, weapons, buffs, facing and state changes on a planet that
 * is divided into sectors and islands. Initialize must run first: it injects services, creates the
 * selector, provider and state controller from the generic type arguments, wires them together and
 * binds the view and weapon. After that, FindTarget and SetPriorityTarget pick targets through the
 * selector and record them with the target manager. Buff methods change multipliers that cooldown
 * callbacks later set back to 1. CustomUpdate refreshes the cached position and advances the state
 * controller, and the distance checks read that cached position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Attack.Weapons.Weapons;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    /// <summary>
    /// Abstract base that subclasses finish by supplying the weapon, attack stats, target pointing
    /// and blind spot. T, T1 and T2 are created through Activator.CreateInstance, so each needs a
    /// public parameterless constructor.
    /// </summary>
    public abstract class BaseBattleController<T, T1, T2> : MonoBehaviour, IBattleController
    where T : ITargetSelector
        where T1 : ITargetProvider
        where T2 : IStateController
    {
        [Inject]
        public IoC.IContainer Container { protected get; set; }

        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        [Inject]
        public IAttackManager AttackManager { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        [Inject]
        public ISoundManager SoundManager { protected get; set; }

        [Inject]
        public IEffectFactory EffectFactory { protected get; set; }

        [Inject]
        public IBuffFactory BuffFactory { protected get; set; }

        [Inject]
        public Albevex.Common.ITestLogger TestLogger { protected get; set; }

        protected IAnimatorHelper animatorHelper;
        protected T targetSelector;
        protected T1 targetProvider;
        protected T2 stateController;
        /// <summary>
        /// Set by InitView from the first UnitControllerrInformer in the children and exposed as
        /// View.
        /// </summary>
        private UnitControllerrInformer view;
        public bool IsInState<T0>() where T0 : IUnitState
        {
            return stateController.IsInState<T0>();
        }

        public void EnterState<T0>() where T0 : IUnitState
        {
            stateController.EnterState<T0>();
        }

        public WeaponData WeaponData { get; protected set; }
        public float CooldownFreeze { get; protected set; }

        /// <summary>
        /// Has no effect while the unit is falling. CooldownFreeze is stored before the freeze
        /// state is entered, so the duration is already in place when that state starts.
        /// </summary>
        public virtual void Freeze(float cooldown)
        {
            if (IsInState<IFallingState>() || IsInState<IFallingAndAttackState>())
                return;
            CooldownFreeze = cooldown;
            stateController.FreezOrStopCurrentState();
            stateController.EnterState<IFreezeState>();
        }

        public virtual void EnableTweener(bool val)
        {

        }
        public int Id { get; protected set; }

        /// <summary>
        /// Order matters. Self-injection comes first because InitAnimatorHelper uses Container. The
        /// provider gets this unit before the selector gets the provider. InitView runs before the
        /// abstract InitWeapon, so View is already set when an override runs.
        /// </summary>
        public virtual void Initialize()
        {
            MonoInjection.Inject(this);
            InitAnimatorHelper();
            targetSelector = (T)Activator.CreateInstance(typeof(T));
            targetProvider = (T1)Activator.CreateInstance(typeof(T1));
            stateController = (T2)Activator.CreateInstance(typeof(T2));
            targetProvider.SetCurrentUnit(this);
            targetSelector.SetTargetProvider(targetProvider);
            Container.Inject(targetProvider);
            Container.Inject(targetSelector);
            Container.Inject(stateController);
            InitView();
            InitWeapon();
            // OnBattleEnded unsubscribes itself, so each Initialize gets at most one battle-end
            // notification.
            AttackManager.OnBattleEnded += OnBattleEnded;
            // A static field in a generic class belongs to each closed type, so Ids count up
            // separately for every combination of type arguments and start at 1 for each.
            id++;
            Id = id;
        }

        private static int id;

        /// <summary>
        /// The range in sectors is cached in BuffMaxAttackRange, where -1 means not computed yet.
        /// The first call takes the largest AttackRange among registered weapons, and the result is
        /// scaled to world distance by the ground arc length of a sector. Example: ranges 2 and 5
        /// with an arc of 40 give 200.
        /// </summary>
        public float GetMaxAttackRange()
        {
            if (BuffMaxAttackRange == -1)
            {
                foreach (var weaponData in weapons)
                {
                    if (BuffMaxAttackRange < weaponData.Value.AttackRange)
                    {
                        BuffMaxAttackRange = weaponData.Value.AttackRange;
                    }
                }
            }
            return BuffMaxAttackRange * UserPlanet.GetSectorArcLengthAtGround();
        }

        /// <summary>
        /// The first registration for an index wins, and later data for the same index is ignored.
        /// </summary>
        public void RegisterWeapon(WeaponData data, int index = 1)
        {
            if (!weapons.ContainsKey(index))
            {
                weapons[index] = data;
            }
        }

        public void SetWeaponConfig(WeaponData data)
        {
            WeaponData = data;
        }

        /// <summary>
        /// Rebuilds the weapon from the new data. An attack state that is already running is
        /// re-bound to this controller so it picks up the change.
        /// </summary>
        public void ChangeWeapon(WeaponData data)
        {
            SetWeaponConfig(data);
            InitWeapon();
            if (stateController.IsInState<IAttackState>())
            {
                stateController.GetState<IAttackState>()
                    .SetWeapon(this);
            }
        }

        /// <summary>
        /// The index must have been registered through RegisterWeapon, or the dictionary lookup
        /// throws KeyNotFoundException.
        /// </summary>
        public void ChangeWeapon(int index)
        {
            ChangeWeapon(weapons[index]);
        }

        public virtual void InitializeStates()
        {
            stateController.AttackInit(this);
        }

        protected void InitView()
        {
            view = GetComponentInChildren<UnitControllerrInformer>();
        }

        /// <summary>
        /// Searches the children, including inactive ones. An Animator that exists and is enabled
        /// gets the standard helper; otherwise the legacy Animation component is wrapped. Either
        /// helper is injected into the container.
        /// </summary>
        protected virtual void InitAnimatorHelper()
        {
            animationEventInformer = GetComponentInChildren<AnimationEventInformer>(true);
            var animator = animationEventInformer.GetComponent<Animator>();
            if (animator != null && animator.enabled)
            {
                animatorHelper = new AnimatorHelper(animator);
                Container.Inject<IAnimatorHelper>(animatorHelper);
            }
            else
            {
                Animation animation = animationEventInformer.GetComponent<Animation>();
                animatorHelper = new AnimatorHelperLegacy(animation);
                Container.Inject<IAnimatorHelper>(animatorHelper);
            }
        }
        public abstract void Act(bool isForceSpawn, bool isOnGround);
        public abstract void PlayAttackSound();
        protected abstract void InitWeapon();
        protected abstract void PointTarget();
        public abstract ITargetBase GetTargetBase();
        public abstract float GetAttackRange(ITargetBase target = null);
        public abstract float GetAttackSpeed();
        public abstract int GetAttackAnimationCount();
        public abstract int GetAttackDamage();

        public IAnimatorHelper GetAnimatorHelper()
        {
            return animatorHelper;
        }

        protected void SetPriorityTargets(int id)
        {
            priorityTargets = GameDataManager.GetPriorityTargets(id);
        }

        /// <summary>
        /// Call after SetPriorityTargets. Dictionary.Add throws on a target type that already has a
        /// multiplier, so repeated calls or duplicate types fail.
        /// </summary>
        protected void SetDamageMultiplierForPriorityTargets(float mult)
        {
            foreach (var target in priorityTargets)
            {
                damageMultiplier.Add(target, mult);
            }
        }

        /// <summary>
        /// Target types without an entry use a neutral 1.0. For example, with Building mapped to
        /// 1.5, a building target gets 1.5 and every other type gets 1.
        /// </summary>
        public float GetDamageMultiplier(TargetTypeEnum targetType)
        {
            float number;
            return damageMultiplier.TryGetValue(targetType, out number) ? number : 1.0f;
        }

        protected Dictionary<TargetTypeEnum, float> damageMultiplier = new Dictionary<TargetTypeEnum, float>();

        protected List<TargetTypeEnum> priorityTargets = new List<TargetTypeEnum>();

        /// <summary>
        /// Returns false before Initialize has created the provider.
        /// </summary>
        public bool CanAttack(ITargetBase target)
        {
            return targetProvider != null && targetProvider.CheckTarget(target);
        }

        /// <summary>
        /// True only when both sides are dynamic, the target walks in this unit's direction and
        /// this unit is not falling. A dynamic target is cast to IBattleController to read its
        /// direction and state.
        /// </summary>
        public bool IsBeTreatedAsPersecution(ITargetBase target)
        {
            bool isSamePath = target.IsDynamic && GetTargetBase().IsDynamic &&
                               ((target as IBattleController).GetDirection() == GetDirection() &&
                               (target as IBattleController).IsInState<IWalkState>()
                               && !(IsInState<IFallingState>())
                               && !(IsInState<IFallingAndAttackState>()));

            return isSamePath;
        }

        protected virtual bool CanStartWalk()
        {
            return stateController.CanStartWalk();
        }

        /// <summary>
        /// Without isOverride, an existing priority target is kept. A null target clears it and
        /// lets the unit walk or idle again. A new target is accepted only if it differs from
        /// CurrentTarget and the provider allows it. FindTarget then makes it CurrentTarget at
        /// once, because FindTarget prefers priorityTarget.
        /// </summary>
        public void SetPriorityTarget(ITargetBase target, bool isOverride)
        {
            if (!isOverride && priorityTarget != null)
            { 
                return;
            }
            if (target == null && priorityTarget == null)
            {
                return;
            }
            if (target == null)
            {
                priorityTarget = null;
                if (CanStartWalk())
                {
                    stateController.ForceStopCurrentState();
                    stateController.StartWalkOrIdle();
                }

                return;
            }
            if (CurrentTarget != target && CanAttack(target))
            {

                priorityTarget = target;

                FindTarget();

                if (CanStartWalk())
                {
                    stateController.ForceStopCurrentState();
                    stateController.EnterState<IWalkState>();
                }
            }
        }

        /// <summary>
        /// Active buffs, plus their names for lookup by name. Both collections are updated together
        /// in AddBuff, StopBuff and the expiry callback.
        /// </summary>
        protected List<BuffBase> buffs = new List<BuffBase>();
        protected HashSet<string> buffsSet = new HashSet<string>();
        /// <summary>
        /// The buff methods below overwrite these multipliers instead of stacking them, and their
        /// cooldowns set them back to 1.
        /// </summary>
        protected float speedMultiplier = 1f;
        protected float attackSpeedMultiplicator = 1f;
        protected float attackRangeMultiplier = 1f;
        private float BuffMaxAttackRange = -1;

        public UnitControllerrInformer View
        {
            get
            {
                return view;
            }
        }

        public AnimationEventInformer GetAnimationEventInformer()
        {
            return animationEventInformer;
        }

        public virtual string[] GetFindTargetAnim()
        {
            return null;
        }

        private void OnBattleEnded()
        {
            AttackManager.OnBattleEnded -= OnBattleEnded;
            if (CanStartWalk())
            {
                stateController.ForceStopCurrentState();
            }
        }

        [Inject]
        public IProfiles Profiles { protected get; set; }
        /// <summary>
        /// Resolved lazily from Profiles on first access and then cached.
        /// </summary>
        IUserPlanet _UserPlanet = null;
        protected IUserPlanet UserPlanet
        {
            get
            {
                if (_UserPlanet == null)
                    _UserPlanet = Profiles.CurrentPlanet;

                return _UserPlanet;
            }
        }
        /// <summary>
        /// Reads Profiles.CurrentPlanet on every call rather than the cached UserPlanet.
        /// </summary>
        protected UnityEngine.Vector2 GetPlanetCenter()
        {
            return Profiles.CurrentPlanet.GetCenter();
        }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        /// <summary>
        /// A target forced by SetPriorityTarget. It wins over the selector's choice until it
        /// becomes unavailable or the provider rejects it.
        /// </summary>
        protected ITargetBase priorityTarget = null;

        protected WeaponTemplate weapon;

        private BaseVFX currentHealEffect;

        public ITargetBase CurrentTarget { get; protected set; }

        public virtual bool IsUnvailableForAttack
        {
            get
            {
                return false;
            }
        }

        public bool IsDestroyed { get; protected set; }

        /// <summary>
        /// Facing is -1 or 1. yRotation maps -1 to 0 degrees and 1 to 180 degrees.
        /// </summary>
        protected int direction = -1;

        private Transform _transform = null;

        /// <summary>
        /// Cached local position. GetPosition refreshes it only while both x and y are zero, and
        /// CustomUpdate refreshes it on every call.
        /// </summary>
        private Vector3 _localPosition = UnityEngine.Vector3.zero;

        public WeaponTemplate GetWeapon()
        {
            return weapon;
        }

        private Dictionary<int, WeaponData> weapons = new Dictionary<int, WeaponData>();

        public bool CheckBuff(string buffName)
        {
            return buffsSet.Contains(buffName);
        }

        /// <summary>
        /// Multiplies every buff's damage multiplier, starting from 1. With no buffs the result is
        /// 1; buffs of 1.5 and 2 give 3.
        /// </summary>
        public float GetBuffDamageMultiplier()
        {
            if (buffs.Count > 1)
            {
                UnityEngine.Debug.LogError(buffs.Count > 1, this);
            }
            return buffs.Aggregate(1f, (current, buffBase) => current * buffBase.GetDamageMultiplier());
        }

        public abstract float GetBlindSpot();

        /// <summary>
        /// Injects on demand if BuffFactory is still unset, for example before Initialize. The
        /// callback passed to ApplyBuff stops the buff and removes it from both collections when it
        /// ends.
        /// </summary>
        public void AddBuff<T0>() where T0 : BuffBase
        {
            if (BuffFactory == null)
            {
                MonoInjection.Inject(this);
            }
            var newBuff = BuffFactory.AddBuff<T0>(this);
            newBuff.ApplyBuff(() =>
            {
                newBuff.StopBuff();
                buffs.Remove(newBuff);
                buffsSet.Remove(newBuff.GetBuffName());
            });
            buffs.Add(newBuff);
            buffsSet.Add(newBuff.GetBuffName());
        }

        /// <summary>
        /// Walks backwards and stops only the last matching buff.
        /// </summary>
        public void StopBuff(string buffName)
        {
            for (int i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].GetBuffName() == buffName)
                {
                    buffs[i].StopBuff();
                    buffs.Remove(buffs[i]);
                    buffsSet.Remove(buffName);
                    break;
                }
            }

        }

        /// <summary>
        /// The range multiplier applies only to weapons with AttackRange of at least 1. Controllers
        /// that are not IUnitController also get a fog effect placed 200 units along the view's up
        /// axis. The cooldown puts the multiplier back to 1.
        /// </summary>
        public virtual void AddBuffAttackRange(float duration, float value)
        {
            if (this is IUnitController)
            {
                (this as IUnitController).ShowIconEffect<SpellFogMiniIconEffect>(duration);
            }
            if (weapon.data.AttackRange >= 1)
            {
                attackRangeMultiplier = value;
                if (!(this is IUnitController))
                {
                    FogEffect fog = EffectFactory.CreateEffectFromPool<FogEffect>(View.gameObject);
                    fog.transform.position = new UnityEngine.Vector3(View.transform.position.x, View.transform.position.y, View.transform.position.z) + View.transform.up * 200;
                    fog.Init(duration);
                    fog.Play();
                }
                CooldownManager.AddCooldown(duration, null, () =>
                {
                    attackRangeMultiplier = 1f;
                }, 0, UnityEngine.Time.fixedDeltaTime);
            }
        }

        /// <summary>
        /// For unit controllers, a walk in progress is restarted and the walk state re-binds its
        /// movement speed, so the new multiplier takes effect at once. The cooldown does the same
        /// after setting both multipliers back to 1.
        /// </summary>
        public virtual void AddBuffSpeedMultiplier(float duration, float value, float attackSpeedMultiplicator = 1f)
        {
            speedMultiplier = value;
            this.attackSpeedMultiplicator = attackSpeedMultiplicator;
            if (this is IUnitController)
            {
                if (stateController.IsInState<IWalkState>())
                {
                    stateController.ForceStopCurrentState();
                    stateController.EnterState<IWalkState>();
                }
                stateController.GetState<IWalkState>().BindMovementSpeed();
            }
            CooldownManager.AddCooldown(duration, null, () =>
            {
                speedMultiplier = 1f;
                this.attackSpeedMultiplicator = 1f;
                if (this is IUnitController)
                {
                    if (stateController.IsInState<IWalkState>())
                    {
                        stateController.ForceStopCurrentState();
                        stateController.EnterState<IWalkState>();
                    }
                    stateController.GetState<IWalkState>().BindMovementSpeed();
                }
            }, 0, UnityEngine.Time.fixedDeltaTime);
        }

        public float GetSpeedMultiplier()
        {
            return speedMultiplier;
        }

        protected int yRotation
        {
            get
            {
                return direction == -1 ? 0 : 180;
            }
        }
        public int GetDirection()
        {
            return direction;
        }

        public virtual void ChangeDirection()
        {
            direction *= -1;
            View.SetBaseRotateY(yRotation);
        }

        public virtual void ResetRotation()
        {
            direction = -1;
            View.SetBaseRotateY(0);
        }

        /// <summary>
        /// Mathf.DeltaAngle gives the signed shortest turn, and its negated sign becomes the
        /// direction. Example: the unit at 10 degrees and the target at 40 give a turn of +30, so
        /// the direction becomes -1. Equal angles also give -1, because Mathf.Sign(0) is 1.
        /// </summary>
        public virtual void ChooseDirection(UnityEngine.Vector2 targetPos)
        {
            float angle = UserPlanet.GetAngleByCoords(GetPosition());
            float targetAngle = UserPlanet.GetAngleByCoords(targetPos);

            float turnAngle = UnityEngine.Mathf.DeltaAngle(angle, targetAngle);

            int newDirection = (int)-UnityEngine.Mathf.Sign(turnAngle);
            if (newDirection != direction)
            {
                ChangeDirection();
            }
        }

        /// <summary>
        /// A range in sectors is converted to distance by the ground arc length, plus each target's
        /// vulnerability radius. Example: 2 sectors with an arc of 50 and a radius of 10 reach 110
        /// from the vulnerability center.
        /// </summary>
        public List<ITargetBase> GetTargetsInRange(UnityEngine.Vector2 position, float sectorRange)
        {
            var candidates = targetProvider.GetFilterTargets();
            List<ITargetBase> targets = new List<ITargetBase>();
            foreach (var target in candidates)
            {
                float radius = sectorRange * UserPlanet.GetSectorArcLengthAtGround() + target.VulnerabilityRadius;
                float distance = UnityEngine.Vector2.Distance(target.VulnerabilityCenter, position);
                if (distance <= radius)
                {
                    targets.Add(target);
                }
            }
            return targets;
        }


        /// <summary>
        /// Forces every nearby unit controller except medics to make this unit its priority target,
        /// overriding any target it already has.
        /// </summary>
        public void AgritTargetsInRange(UnityEngine.Vector2 position, float sectorRange)
        {
            var targets = GetTargetsInRange(position, sectorRange);
            for (int i = 0; i < targets.Count; i++)
            {
                var unitController = targets[i] as IUnitController;
                var medic = unitController as MedicController;
                if (unitController != null && medic == null)
                {
                    unitController.SetPriorityTarget(this.GetTargetBase(), true);
                }
            }
        }

        public virtual bool IsAgritTargetAfterStartAttack()
        {
            return false;
        }

        public virtual bool IsTryChangeTargetInAttackState()
        {
            return false;
        }

        public virtual bool IncludeBuildings()
        {
            return true;
        }

        public virtual bool IncludeUnits()
        {
            return true;
        }

        /// <summary>
        /// Drops a priority target that is no longer valid. The unit is removed from the old
        /// target's attackers before switching so the target manager's records stay paired, and the
        /// new target is then added. Returns whether any target was found.
        /// </summary>
        public virtual bool FindTarget(bool isUsePointer = true)
        {
            if (IsDestroyed)
            {
                return false;
            }
            var sector = GetSector();

            if (priorityTarget != null && (priorityTarget.IsUnvailableForAttack || !CanAttack(priorityTarget)))
            {
                priorityTarget = null;
            }

            if (CurrentTarget != null)
            {
                TargetManager.RemoveAttacker(CurrentTarget, GetTargetBase());
            }

            // IncludeUnits and IncludeBuildings let subclasses narrow what the selector considers.
            CurrentTarget = priorityTarget == null ? targetSelector.FindTarget(this, sector, IncludeUnits(), IncludeBuildings()) : priorityTarget;
            TestLogger.AddLog("FindTarget", this.GetType().Name + " new " + (CurrentTarget != null ? CurrentTarget.GetType().Name : "null"));

            if (CurrentTarget != null)
            {
                TargetManager.AddAttacker(CurrentTarget, GetTargetBase());
            }
            if (isUsePointer)
            {
                PointTarget();
            }
            // Only unit targets are moved to the end of the target manager's ordering.
            if (CurrentTarget is IUnitController)
            {
                TargetManager.MoveUnitToTheEnd(CurrentTarget);
            }
            return CurrentTarget != null;
        }

        /// <summary>
        /// Unit controllers restart walking toward the new target unless they are falling. Other
        /// controllers restart the attack only if they were already attacking.
        /// </summary>
        public void SetTarget(ITargetBase target)
        {
            if (CurrentTarget != null)
            {
                TargetManager.RemoveAttacker(CurrentTarget, GetTargetBase());
            }
            CurrentTarget = target;
            if (CurrentTarget != null)
            {
                TargetManager.AddAttacker(CurrentTarget, GetTargetBase());
            }
            if (this is IUnitController)
            {
                if (IsInState<IFallingState>() || IsInState<IFallingAndAttackState>())
                {
                    return;
                }
                stateController.ForceStopCurrentState();
                stateController.EnterState<IWalkState>();
            }
            else if (IsInState<IAttackState>())
            {
                stateController.ForceStopCurrentState();
                stateController.EnterState<IAttackState>();
            }
        }

        /// <summary>
        /// Runs the target choice without changing CurrentTarget, with both units and buildings
        /// included. It still clears a priority target that has become invalid.
        /// </summary>
        public virtual bool TestChangeTarget()
        {
            if (IsDestroyed)
            {
                return false;
            }
            var oldTarget = CurrentTarget;
            var sector = GetSector();
            if (priorityTarget != null && (priorityTarget.IsUnvailableForAttack || !CanAttack(priorityTarget)))
            {
                priorityTarget = null;
            }

            var newTarget = priorityTarget == null ? targetSelector.FindTarget(this, sector, true, true) : priorityTarget;
            TestLogger.AddLog("TestChangeTarget", this.GetType().Name + " old = " + oldTarget + " new " + newTarget);
            return oldTarget != newTarget;
        }

        public virtual bool CheckAttackDistance()
        {
            return CheckAttackDistance(CurrentTarget);
        }

        public virtual bool CheckAttackDistance(ITargetBase target)
        {
            if (target == null || target.IsUnvailableForAttack || IsDestroyed)
            {
                return false;
            }
            return CheckAttackDistance(target, target.VulnerabilityCenter, GetPosition());
        }

        /// <summary>
        /// Compares center to center, allowing for the target's size. Example: range 100,
        /// vulnerability radius 20 and epsilon 0.1 accept targets up to 120.1 away.
        /// </summary>
        protected virtual bool CheckAttackDistance(ITargetBase target, UnityEngine.Vector2 targetPos, UnityEngine.Vector2 yourPos, float epsilon = 0.1f)
        {
            float distanceToAttack = GetAttackRange(target) + target.VulnerabilityRadius + epsilon;
            float distance = UnityEngine.Vector2.Distance(targetPos, yourPos);
            return distance <= distanceToAttack;
        }

        public virtual bool CheckMaxAttackRangDistance(ITargetBase target)
        {
            if (target == null || target.IsUnvailableForAttack || IsDestroyed)
            {
                return false;
            }
            return CheckMaxAttackRangDistance(target, target.VulnerabilityCenter, GetPosition());
        }

        protected virtual bool CheckMaxAttackRangDistance(ITargetBase target, UnityEngine.Vector2 targetPos, UnityEngine.Vector2 yourPos, float epsilon = 0.1f)
        {
            float distanceToAttack = GetMaxAttackRange() + target.VulnerabilityRadius + epsilon;
            float distance = UnityEngine.Vector2.Distance(targetPos, yourPos);
            return distance <= distanceToAttack;
        }

        /// <summary>
        /// A blind spot of zero or less means the unit has none, so this returns false.
        /// </summary>
        protected virtual bool CheckBlindDistance(ITargetBase target, UnityEngine.Vector2 targetPos, UnityEngine.Vector2 yourPos)
        {
            if (GetBlindSpot() <= 0)
                return false;
            float epsilon = 0.1f;
            float distanceToAttack = GetBlindSpot() + target.VulnerabilityRadius + epsilon;
            float distance = UnityEngine.Vector2.Distance(targetPos, yourPos);
            return distance <= distanceToAttack;
        }

        public virtual bool CheckBlindSpot(ITargetBase target)
        {
            return CheckBlindDistance(target, target.VulnerabilityCenter, GetPosition());
        }

        /// <summary>
        /// Prefers the island at the same sector index when one exists.
        /// </summary>
        public virtual IPlanetSector GetSector()
        {
            PlanetSector sector = UserPlanet.GetSectorByWorldPosition(GetPosition());
            PlanetSector island = UserPlanet.GetIsland(sector.Index);
            return (island != null) ? island : (IPlanetSector)sector;
        }

        public GameObject GetRootGameObject()
        {
            return gameObject;
        }

        public virtual bool IsLoopedAttackAnimation()
        {
            return false;
        }

        protected AnimationEventInformer animationEventInformer;

        /// <summary>
        /// Unity's Destroy takes effect later in the frame, so the target-manager cleanup below
        /// still runs on a live object. OnDestroy then marks the unit destroyed.
        /// </summary>
        public virtual void ForceDestroy()
        {
            Destroy(GetRootGameObject());
            if (CurrentTarget != null)
            {
                TargetManager.RemoveAttacker(CurrentTarget, GetTargetBase());
            }
            TargetManager.InformAllTargetsAboutStateChanged(GetTargetBase());
            TargetManager.DestroyUnit(GetTargetBase(), !GetTargetBase().IsEnemy);
        }

        /// <summary>
        /// Stops the current state and removes every buff so nothing keeps running after the object
        /// is gone.
        /// </summary>
        protected virtual void OnDestroy()
        {
            IsDestroyed = true;
            stateController.ForceStopCurrentState();
            foreach (var buffBase in buffs)
            {
                buffBase.RemoveBuff();
            }

            buffs.Clear();
        }

        /// <summary>
        /// Only one heal effect runs at a time, and later calls are ignored until StopHealEffect.
        /// </summary>
        public void StartHealEffect()
        {
            if (currentHealEffect != null) return;

            currentHealEffect = EffectFactory.CreateEffect<HealCrossesEffect>(GetTargetBase().GetEffectParentGameObject());
            currentHealEffect.Play();
        }

        public void StopHealEffect()
        {
            if (currentHealEffect != null)
            {
                currentHealEffect.Stop();
            }

            currentHealEffect = null;
        }

        public virtual UnityEngine.Vector3 GetPosition()
        {
            if (_localPosition.x == 0 && _localPosition.y == 0)
            {
                UpdateLocalPosition();
            }
            return _localPosition;
        }

        /// <summary>
        /// After destruction the transform is not fetched again, so the last cached position stays.
        /// </summary>
        private void UpdateLocalPosition()
        {
            if (_transform == null)
            {
                if (IsDestroyed) return;

                _transform = transform;
            }

            _localPosition = _transform.localPosition;
        }

        /// <summary>
        /// Refreshes the position before the state update so the states read this frame's position.
        /// </summary>
        public virtual void CustomUpdate()
        {
            UpdateLocalPosition();
            stateController.FixedUpdate();
        }
    }
}

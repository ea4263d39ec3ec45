using System.Collections.Generic;
using Assets.Attack.Weapons.Weapons;
using ru.albevex.orbix.external.models;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    // What the states, spells and managers call on a fighting unit or tower (BaseBattleController).
    public interface IBattleController
    {
        int Id { get; }
        WeaponData WeaponData { get; }
        float CooldownFreeze { get; }
        ITargetBase CurrentTarget { get; }
        bool IsDestroyed { get; }
        UnitControllerrInformer View { get; }
        /// <summary>
        /// An IUnitBaseState that is not also an IUnitState is refused here at compile time, as in
        /// IStateController.
        /// </summary>
        bool IsInState<T0>() where T0 : IUnitState;
        void EnterState<T0>() where T0 : IUnitState;
        void Freeze(float cooldown);
        void EnableTweener(bool val);
        void Initialize();
        void InitializeStates();
        void Act(bool isForceSpawn, bool isOnGround);
        void RegisterWeapon(WeaponData data, int index = 1);
        void SetWeaponConfig(WeaponData data);
        WeaponTemplate GetWeapon();
        float GetMaxAttackRange();
        void PlayAttackSound();
        ITargetBase GetTargetBase();
        /// <summary>
        /// The target may be left out, so the range can be asked for with no target.
        /// </summary>
        float GetAttackRange(ITargetBase target = null);
        float GetAttackSpeed();
        int GetAttackAnimationCount();
        float GetBlindSpot();
        IAnimatorHelper GetAnimatorHelper();
        AnimationEventInformer GetAnimationEventInformer();
        float GetDamageMultiplier(TargetTypeEnum targetType);
        float GetBuffDamageMultiplier();
        bool CanAttack(ITargetBase target);
        bool IsBeTreatedAsPersecution(ITargetBase target);
        void SetPriorityTarget(ITargetBase target, bool isOverride);
        string[] GetFindTargetAnim();
        void AddBuffAttackRange(float duration, float value);
        /// <summary>
        /// Callers that pass only duration and value get an attack speed multiplier of 1f.
        /// </summary>
        void AddBuffSpeedMultiplier(float duration, float value, float attackSpeedMultiplicator = 1f);
        float GetSpeedMultiplier();
        int GetDirection();
        void ChangeDirection();
        void ChooseDirection(Vector2 targetPos);
        void AgritTargetsInRange(Vector2 position, float sectorRange);
        bool IsAgritTargetAfterStartAttack();
        bool IsTryChangeTargetInAttackState();
        bool FindTarget(bool isUsePointer = true);
        void SetTarget(ITargetBase target);
        bool TestChangeTarget();
        bool CheckAttackDistance();
        bool CheckAttackDistance(ITargetBase target);
        bool CheckMaxAttackRangDistance(ITargetBase target);
        bool CheckBlindSpot(ITargetBase target);
        GameObject GetRootGameObject();
        bool IsLoopedAttackAnimation();
        void ForceDestroy();
        void StartHealEffect();
        void StopHealEffect();
        Vector3 GetPosition();
        void CustomUpdate();
    }

    // A fighting unit: a battle controller that is itself a target (BaseUnitController).
    public interface IUnitController : IBattleController, ITargetBase
    {
        /// <summary>
        /// Height and TestPoint can be set by any holder of this interface.
        /// </summary>
        float Height { get; set; }
        bool isFreeze { get; }
        bool isStatic { get; }
        int SectorIndex { get; }
        Vector3 TestPoint { get; set; }
        bool IsAirUnit();
        float GetIdleAnimationTime();
        void StaticInitialize();
        void StaticAct();
        /// <summary>
        /// CheckIdle is declared here and on IDefenseBuildingController, not on IBattleController,
        /// so a caller holding only IBattleController cannot call it.
        /// </summary>
        bool CheckIdle();
        void Reinitialize();
        void StartMagnetMoving();
        void StopMagnetMoving();
        float GetFalingDeathSpeed();
        float GetFalingDeathHeightAdd();
        bool IsFalingDeath();
        string[] GetFalingDeathAnimClips();
        bool IsRotateInFalingDeath();
        float GetAngleInRotateFalingDeath();
        void AgritTargetsInSplashRadius(ITargetBase target);
        void SetUnitData(ru.albevex.orbix.external.models.UnitData data);
        ru.albevex.orbix.external.models.UnitData GetUnitData();
        void PlayDropSound();
        void FindTargetAndTurn();
        void ShowIconEffect<T0>(float lifeTime) where T0 : ru.albevex.orbix.world.effects.BaseMiniIconEffect;
        /// <summary>
        /// Returns nothing, unlike IBuffFactory.AddBuff&lt;T&gt;, which returns the T.
        /// </summary>
        void AddBuff<T0>() where T0 : BuffBase;
        bool CheckBuff(string buffName);
    }

    /// <summary>
    /// Adds no members: an air unit can be told by a type test as well as by IsAirUnit().
    /// </summary>
    public interface IAirUnitController : IUnitController
    {
    }

    public interface IPatrolUnitController : IUnitController
    {
        ITargetBase PatrolTarget { get; }
        bool FindPatrolTarget();
    }

    // A defense tower's controller (BaseDefenseBuildingController).
    public interface IDefenseBuildingController : IBattleController
    {
        void SetBuilding(ru.albevex.orbix.world.model.buildings.IBuilding building);
        float GetAttackRangeBonus();
        bool CheckIdle();
    }

    public interface ITargetProvider
    {
        /// <summary>
        /// Takes an IBattleController, so a tower's controller can be passed as well as a unit's.
        /// </summary>
        void SetCurrentUnit(IBattleController unit);
        bool CheckTarget(ITargetBase target);
        List<ITargetBase> GetTargets();
        List<ITargetBase> GetFilterTargets();
    }

    public interface IAnimatorHelper
    {
        void SetAnimatorBool(string key, bool value, float speed = 1);
        void PlayChainAmins(string[] animName, System.Action OnEnd = null);
        void PlayAnimation(string animName, float speed = 1);
        /// <summary>
        /// PlayAnimation(name) binds to the overload above with speed 1. PlayAnimation(name, null)
        /// binds here, since null converts to Action but not to float.
        /// </summary>
        void PlayAnimation(string animName, System.Action OnEnd);
        void UnSubscribeEndAnim(string animName);
        void StopAnimation(string animName);
        float GetTimeAttackEvent(string animName);
    }

    public interface IBuffFactory
    {
        T AddBuff<T>(IBattleController unit) where T : BuffBase;
    }
}

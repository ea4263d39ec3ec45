using System;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
    // A state of a unit's or tower's state machine (BaseUnitState); the machine picks states by these interfaces.
    public interface IUnitState
    {
        Action OnStop { get; set; }
        void Initialize(IBattleController battleController);
        void Start();
        void Update();
        void ForceStop();
    }

    public interface IIdleState : IUnitState { }
    public interface IWalkState : IUnitState
    {
        void BindMovementSpeed();
    }
    public interface IGroundUnitWalkState : IWalkState { }
    public interface IAirUnitWalkState : IWalkState { }
    public interface IOnlyLastLayerWalkState : IGroundUnitWalkState { }
    /// <summary>
    /// By inheritance this is also an IOnlyLastLayerWalkState, IGroundUnitWalkState and IWalkState,
    /// so a type test for any of them holds for it.
    /// </summary>
    public interface IGroundPatrolWalkState : IOnlyLastLayerWalkState { }
    public interface IComeAwayTargetState : IUnitState { }
    public interface IAttackState : IUnitState
    {
        void SetWeapon(IBattleController battleController);
        void SetTarget(ITargetBase targetBase);
        void FreezAndForceStop();
    }
    public interface IAttackWithAimState : IAttackState { }
    public interface IDieState : IUnitState { }
    public interface IFallingState : IUnitState { }
    public interface IFallingAndAttackState : IFallingState
    {
        /// <summary>
        /// IsFallingEnd is declared here and on IArcherFallingState, not on IFallingState, so
        /// reading it needs a cast from IFallingState.
        /// </summary>
        bool IsFallingEnd { get; }
        void SetAttackState(IAttackState attackState);
    }
    public interface IArcherFallingState : IFallingState
    {
        bool IsFallingEnd { get; }
    }
    public interface IFreezeState : IUnitState { }
    public interface IJampState : IUnitState { }
    public interface ILandState : IUnitState { }
    public interface ITakeOffState : IUnitState { }
    public interface IVictoryState : IUnitState { }
    public interface IShamanSectorState : IUnitState { }
    public interface IOrbicThrowState : IUnitState
    {
        void SetGrabbedUnit(IUnitController unit);
    }
    public interface IWhipAttackState : IUnitState
    {
        void SetAffectedTargets(List<IUnitController> affectedTargets);
    }

    // The citizens' and builders' own states (UnitMoveState, BuilderWorkState, the roaming states).
    public interface IUnitBaseState
    {
        /// <summary>
        /// These states do not derive from IUnitState, so EnterState&lt;T&gt; and
        /// IsInState&lt;T&gt; cannot take them.
        /// </summary>
        void StartAction();
        void StopAction();
    }
    public interface IUnitMoveState : IUnitBaseState
    {
        void ChangeDirection();
    }
}

namespace ru.albevex.orbix.world.units.statesControllers
{
    // What a unit or tower controller asks of its state machine (BaseStateController).
    public interface IStateController
    {
        void AttackInit(IBattleController controller);
        void BarrakInit(IBattleController controller);
        /// <summary>
        /// Returns the state typed as T, so members such as IAttackState.SetTarget need no cast.
        /// </summary>
        T GetState<T>() where T : IUnitState;
        void EnterState<T>() where T : IUnitState;
        bool IsInState<T>() where T : IUnitState;
        bool IsIdleState();
        bool IsFallingState();
        bool CanStartWalk();
        void StartWalkOrIdle();
        void ChangeTarget(ITargetBase target);
        void ForceStopCurrentState();
        void FreezOrStopCurrentState();
        void FixedUpdate();
    }
}

/*
 * Tests the unit state machine's transitions without any scene objects. `Machine` registers four
 * test states that end only when a test calls `Finish`. Its controller is a `DispatchProxy` fake
 * whose `FindTarget` and `isStatic` answers come from this class's two fields. Each test builds a
 * machine through `NewUnitMachine`, sets the fields, finishes the current state and runs
 * `FixedUpdate`, then asserts the state the machine moved to. `Dispose` sets the static
 * `MonoInjection.Container` back to null after every test.
 */
using System;
using System.Reflection;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;
using Xunit;

[Collection("Game statics")]
public class WorldTests : IDisposable
{
    public void Dispose()
    {
        MonoInjection.Container = null;
    }

    // Interface fake: answers calls through `answer`, else with the return type's default.
    public class Fake : DispatchProxy
    {
        public Func<MethodInfo, object[], object> answer;

        public static T Of<T>(Func<MethodInfo, object[], object> answer = null)
        {
            T fake = DispatchProxy.Create<T, Fake>();
            ((Fake)(object)fake).answer = answer;
            return fake;
        }

        /// <summary>
        /// A null answer for a value-type return becomes that type's default, so an unmatched
        /// `bool` method gives false, since null can't stand for a `bool`.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            object result = answer == null ? null : answer(method, args);
            if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                return Activator.CreateInstance(method.ReturnType);
            return result;
        }
    }

    // States that end when the test says so, as a real state ends when its animation or move is done.
    public abstract class TestState : IUnitState
    {
        public Action OnStop { get; set; }
        /// <summary>
        /// Counts calls to `Start`, so a test can see that a state was entered again.
        /// </summary>
        public int starts;
        public void Initialize(IBattleController battleController) { }
        public void Start() { starts++; }
        public void Update() { }
        public void ForceStop() { }
        /// <summary>
        /// Raises `OnStop`, which is how a test ends a state; it throws if `OnStop` was never set.
        /// </summary>
        public void Finish() { OnStop(); }
    }
    public class Idle : TestState, IIdleState { }
    public class Walk : TestState, IWalkState { public void BindMovementSpeed() { } }
    public class Attack : TestState, IAttackState
    {
        public void SetWeapon(IBattleController battleController) { }
        public void SetTarget(ITargetBase targetBase) { }
        public void FreezAndForceStop() { }
    }
    public class Die : TestState, IDieState { }

    public class Machine : BaseUnitStateController
    {
        public override void AttackInit(IBattleController unit)
        {
            controller = unit;
            InitState<Idle>();
            InitState<Walk>();
            InitState<Attack>();
            InitState<Die>();
        }

        public override void BarrakInit(IBattleController unit)
        {
            controller = unit;
            InitState<Idle>();
        }
    }

    private bool hasTarget;
    private bool isStatic;

    private Machine NewUnitMachine()
    {
        var machine = new Machine();
        machine.Container = new UnityContainer();
        machine.AttackManager = Fake.Of<IAttackManager>();
        machine.SpawnUnitManager = Fake.Of<ISpawnUnitManager>();
        // The fields are read on each call, not captured here, so a test that changes `hasTarget`
        // or `isStatic` later changes the next transition. Any other method gets the default.
        machine.AttackInit(Fake.Of<IUnitController>((m, a) =>
            m.Name == "FindTarget" ? (object)hasTarget : m.Name == "get_isStatic" ? (object)isStatic : null));
        // Picks the first state from the fields as they are now: `hasTarget` false gives `Idle`,
        // true gives `Walk`.
        machine.StartWalkOrIdle();
        machine.FixedUpdate();
        return machine;
    }

    [Fact]
    public void UnitGoesFromIdleToWalkToAttackAndDies()
    {
        var machine = NewUnitMachine();
        Assert.True(machine.IsInState<IIdleState>());

        hasTarget = true;
        machine.GetState<Idle>().Finish();
        machine.FixedUpdate();
        Assert.True(machine.IsInState<IWalkState>());

        machine.GetState<Walk>().Finish();
        machine.FixedUpdate();
        Assert.True(machine.IsAttackState());

        // What the unit does when its health reaches zero (BaseUnitController.SetDamage).
        machine.ForceStopCurrentState();
        machine.EnterState<IDieState>();
        machine.FixedUpdate();
        Assert.True(machine.IsInState<IDieState>());

        // Death leads nowhere: the machine is left without a state.
        machine.GetState<Die>().Finish();
        Assert.True(machine.IsNullState());
    }

    [Theory]
    [InlineData(true, typeof(Walk))]
    [InlineData(false, typeof(Idle))]
    public void AfterAnAttackTheUnitWalksToTheNextTargetOrIdles(bool targetLeft, Type next)
    {
        // Set before the machine is built, so it starts in `Walk` rather than `Idle`.
        hasTarget = true;
        var machine = NewUnitMachine();
        machine.GetState<Walk>().Finish();
        machine.FixedUpdate();

        // Read when `Attack` ends: true sends the unit to `Walk`, false to `Idle`, matching each
        // row.
        hasTarget = targetLeft;
        machine.GetState<Attack>().Finish();
        machine.FixedUpdate();
        // `IsType` demands the exact class, which here is one of the test state classes.
        Assert.IsType(next, machine.currentState);
    }

    [Fact]
    public void AStaticUnitStaysIdleEvenWithATarget()
    {
        // Set before building, so the first state is `Idle` even though a target appears later.
        isStatic = true;
        var machine = NewUnitMachine();
        hasTarget = true;
        machine.GetState<Idle>().Finish();
        machine.FixedUpdate();
        Assert.True(machine.IsInState<IIdleState>());
        // Two starts: finishing `Idle` re-entered it instead of leaving for `Walk`.
        Assert.Equal(2, machine.GetState<Idle>().starts);
    }
}

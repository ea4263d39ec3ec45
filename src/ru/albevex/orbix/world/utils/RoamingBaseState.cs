/*
 * Provides the base class for roaming states and the controller that switches between them. States
 * are registered by their concrete type. PlayState starts a chosen type, and PlayRandomState picks
 * uniformly among the other states. A state ends itself through StopState, and goToNextState
 * decides whether it hands control on. The controller's Stop ends the current state without any
 * handoff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.attack;
using UnityEngine;
using Random = UnityEngine.Random;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units;
using Albevex.Common;

namespace ru.albevex.orbix.world.utils
{
    public abstract class RoamingBaseState
    {
        public RoamingStateController stateController;

        public abstract void StartState();
        public abstract void StopState(bool goToNextState, bool isDestroyed);

        /// <summary>
        /// Shorthands that always ask the concrete StopState to continue to a next state.
        /// </summary>
        protected void StopState(bool isDestroyed)
        {
            StopState(true, isDestroyed);
        }

        protected void StopState()
        {
            StopState(true, false);
        }

    }
    public class RoamingStateController
    {
        [Inject]
        public ITestLogger TestLogger { get; set; }
        [Inject]
        public IFreeCooldownManager CooldownManager { get; set; }
        [Inject]
        public IAttackManager AttackManager { get; set; }
        public Dictionary<Type, RoamingBaseState> statesDict = new Dictionary<Type, RoamingBaseState>();
        public List<RoamingBaseState> statesList = new List<RoamingBaseState>();
        public RoamingBaseState currentState;
        public IAnimatorHelper animatorHelper;

        public void AddState(RoamingBaseState state)
        {
            // Dictionary.Add throws ArgumentException when the same state type is added twice.
            statesDict.Add(state.GetType(), state);
            statesList.Add(state);
            state.stateController = this;
        }

        public void PlayState<T>() where T : RoamingBaseState
        {
            // Looks up by exact type. An unregistered type throws KeyNotFoundException.
            var state = statesDict[typeof(T)];
            currentState = state;
            state.StartState();
        }

        public void PlayRandomState(bool withoutCurrentState=true)
        {
            var states = withoutCurrentState?statesList.Where(state1 => state1 != currentState).ToList():statesList;
            // Random.Range with ints excludes the upper bound. With seven states and the current
            // one excluded, the index is 0 to 5.
            var state = states[Random.Range(0, states.Count)];
            currentState = state;
            state.StartState();
        }

        public void Stop(bool isDestroyed)
        {
            if (currentState != null)
            {
                // goToNextState is false here, so stopping the controller never starts another
                // state.
                this.currentState.StopState(false, isDestroyed);

            }
        }
    }
}

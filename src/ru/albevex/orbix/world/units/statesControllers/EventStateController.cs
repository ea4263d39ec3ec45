using System;
using System.Collections.Generic;
using Assets.Common.Extensions;
using ru.albevex.orbix.attack;
using IoC;
using Albevex.Common;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
	// Конечный автомат на состояниях без использования Update-ов
	public abstract class EventStateController
	{
		protected IBattleController controller;

		//Текущее состояние
		public virtual IUnitState currentState { get; protected set; }

		//Следующее состояние
		public virtual IUnitState nextState { get; protected set; }

		[Inject]
		public IContainer Container { protected get; set; }

		[Inject]
		public IAttackManager AttackManager { protected get; set; }

		[Inject]
		public ITestLogger TestLogger { protected get; set; }

		/// <summary>
		/// Counts transitions between fixed updates, to detect states that stop immediately and
		/// loop forever.
		/// </summary>
		protected int stateChangesInThisFrame;

		protected Dictionary<Type, IUnitState> statesCache = new Dictionary<Type, IUnitState>();
		protected List<IUnitState> states = new List<IUnitState>();
		/// <summary>
		/// One delegate per state instance; repeated subscriptions are chained together.
		/// </summary>
		protected Dictionary<IUnitState, Action> beforeStart = new Dictionary<IUnitState, Action>();
		protected Dictionary<IUnitState, Action> afterStart = new Dictionary<IUnitState, Action>();
		protected Dictionary<IUnitState, Action> transit = new Dictionary<IUnitState, Action>();
		bool isStartNextState;

		// Подписка на событие, *перед стартом* указанного рестояня
		protected void SubscribeBeforeStart<T>(Action callback) where T : IUnitState
		{
			var stateInstance = GetState<T>();
			if (stateInstance != null)
			{
				if (!beforeStart.ContainsKey(stateInstance))
				{
					beforeStart.Add(stateInstance, callback);
				}
				else
				{
					beforeStart[stateInstance] += callback;
				}
			}
		}

		// Подписка на событие, *после старта* указанного рестояня
		protected void SubscribeAfterStart<T>(Action callback) where T : IUnitState
		{
			var stateInstance = GetState<T>();
			if (stateInstance != null)
			{
				if (!afterStart.ContainsKey(stateInstance))
				{
					afterStart.Add(stateInstance, callback);
				}
				else
				{
					afterStart[stateInstance] += callback;
				}
			}
		}

		// Подписка на событие, *после остановки*  указанного рестояня
		protected void SubscribeTransit<T>(Action callback) where T : IUnitState
		{
			var stateInstance = GetState<T>();
			if (stateInstance != null)
			{
				if (!transit.ContainsKey(stateInstance))
				{
					transit.Add(stateInstance, callback);
				}
				else
				{
					transit[stateInstance] += callback;
				}
			}
		}

		/// <summary>
		/// Each call creates a new instance; GetState returns the first one added that matches the
		/// type.
		/// </summary>
		protected T InitState<T>() where T : IUnitState
		{
			IUnitState state = Activator.CreateInstance<T>();
			Container.Inject(state);
			state.Initialize(controller);
			states.Add(state);
			return (T)state;
		}

		//Получения указанного типа состояния
		public T GetState<T>() where T : IUnitState
		{
			IUnitState target = null;

			// Cached by requested type, so an interface and a concrete type are looked up
			// separately to the same instance.
			if (statesCache.ContainsKey(typeof(T)))
			{
				return (T)statesCache[typeof(T)];
			}

			for (int i = 0; i < states.Count; i++)
			{
				if (states[i] is T)
				{
					target = states[i];
					break;
				}
			}
			if (target != null)
			{
				statesCache[typeof(T)] = target;
			}
			// Returns null when no initialised state matches; EnterState then does nothing.
			return (T)target;
		}

		//Входит в указанное состояние
		public void EnterState<T>() where T : IUnitState
		{
			var state = GetState<T>();
			if (state != null)
			{
				if (beforeStart.ContainsKey(state))
				{
					beforeStart[state].TryCall();
				}
				// Only queues the state; it starts on the next FixedUpdate, and a later call in
				// the same frame replaces it.
				nextState = state;
				isStartNextState = true;
			}
		}

		// Вызвается когда текущее состояние останавливается
		protected void OnCurrentStateStopped()
		{
			if (currentState == null)
			{
				return;
			}

			// инфинит
			stateChangesInThisFrame++;
			// More than 10 stops in one frame is treated as an endless loop and throws.
			if (stateChangesInThisFrame > 10)
			{
				Debug.LogError(currentState.GetType());
				currentState = null;
				Debug.LogError(this.controller.GetType());
				Debug.LogError(this.GetType());
				throw new UnitInfiniteStateLoopException();
			}

			// Unsubscribe first so the finished state cannot call back in again.
			currentState.OnStop -= OnCurrentStateStopped;
			// After the battle ends, no further transitions are made.
			if (AttackManager.IsBattleEnd)
			{
				return;
			}
			var pastState = currentState;
			OnStateStopped();

			if (transit.ContainsKey(pastState))
			{
				transit[pastState].TryCall();
			}
			// Cleared after transit callbacks run; the queued next state starts on the next fixed
			// update.
			currentState = null;
		}

		/// <summary>
		/// Stops without running transitions, so the caller must enter the next state itself.
		/// </summary>
		public void ForceStopCurrentState()
		{
			if (currentState != null)
			{
				currentState.OnStop -= OnCurrentStateStopped;
				currentState.ForceStop();
				currentState = null;
			}
		}

		// Вызывается в конце атаки, если враг умер для определенных юнитов (копер, танк)
	    public void FreezOrStopCurrentState()
	    {
	        if (currentState != null)
	        {
	            currentState.OnStop -= OnCurrentStateStopped;
	            if (currentState is IAttackState)
	            {
	                (currentState as IAttackState).FreezAndForceStop();
	            }
	            else
	            {
	                currentState.ForceStop();
	            }
	            currentState = null;
	        }
	    }
		

		// Когда текущее состояние остановится то автомат попросит 
		// стартануть состояние установленное методом EnterState<T> 
		// добавил защиту, чтобы без причины не стартовали состояния
		private void StartNextState()
		{
			if (isStartNextState)
			{
				isStartNextState = false;

				// Keeps the started state so afterStart fires for it even if Start already stopped
				// it and cleared currentState.
				var recentlyNextState = nextState;
				currentState = nextState;
				nextState = null;
				currentState.OnStop += OnCurrentStateStopped;
				currentState.Start();
				if (afterStart.ContainsKey(recentlyNextState))
				{
					afterStart[recentlyNextState].TryCall();
				}
			}
		}

		//Вызывается каждый кадр предварительно обновляя внутреннее состояние
		// FixedUpdate т.к. на этой функции строится вся бизнес логика юнитов
		// не очень хотелось бы, чтобы все зависило от времени обновления вьюхи
		public virtual void FixedUpdate()
		{
			// The counter is reset after starting the queued state, so stops during that start
			// count toward the previous limit.
			StartNextState();
			stateChangesInThisFrame = 0;
			if (currentState != null)
			{
				currentState.Update();
			}
		}

		//Вызывается после остановки текущего состояния
		protected abstract void OnStateStopped();
	}
}

/*
 * Base for sector objects that run one timed action at a time. StartAction or LoadAction sets the
 * state to IsBuilt, shows a progress hint and registers a cooldown. That cooldown calls
 * CooldownTick to count leftSecondsToAction down and calls FinishAction at the end. FinishAction
 * plays an effect, grants experience for the recorded duration, fires OnActionFinished and drops
 * the cooldown. StopAction cancels early, frees a worker and fires OnActionStopped. After each
 * planet load a separate repeating cooldown drives the virtual Tick, and OnDestroy removes both
 * cooldowns.
 */
using System;
using Assets.Common.Extensions;
using UnityEngine;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.world.model
{
	public abstract class ActiveSectorObject : CustomMonoBehaviour, IInitialize
	{
		[Inject]
		public IBuilderManager BuilderManager { protected get; set; }

		[Inject]
		public IEffectFactory EffectFactory { protected get; set; }

		[Inject]
		public IGamePrefabManager GamePrefabManager { protected get; set; }

		[Inject]
		public BuildingHints.IHintsController HintsController { protected get; set; }

		[Inject]
		public ISoundManager SoundManager { protected get; set; }

		[Inject]
		public ICooldownManager CooldownManager { protected get; set; }

		[Inject]
		public IGameManager gameManager { protected get; set; }
		
		public GameObject View { get; set; }
		
		public Action<ActiveSectorObject> OnActionStopped { get; set; }
		
		public Action<ActiveSectorObject> OnActionFinished { get; set; }
		
		/// <summary>
		/// cooldownItem belongs to the running action, and infinityCooldownItem to the repeating
		/// Tick registration.
		/// </summary>
		private ICooldownItem cooldownItem;
		private ICooldownItem infinityCooldownItem;
		
		public IPlanetSector ParentSector { get; protected set; }

		~ActiveSectorObject()
		{
		}
		
		public virtual void OnInject ()
		{
			if (this.infinityCooldownItem == null)
			{
				// The handler runs on every planet load, not just the first.
				this.gameManager.OnAfterPlanetLoaded += AddInfinityCooldown;
			}
		}

		protected void AddInfinityCooldown()
		{
			// Removing the old repeating cooldown first means repeated planet loads leave only one
			// Tick registration.
			if (this.infinityCooldownItem != null && this.CooldownManager != null)
			{
				this.CooldownManager.RemoveCooldown(this.infinityCooldownItem);
				this.infinityCooldownItem = null;
			}
			
			if (this.infinityCooldownItem == null)
			{
				this.infinityCooldownItem = this.CooldownManager.AddInfinityCooldown(this.Tick, 1);
			}
		}
		
		public BuildingState GetState()
		{
			return state;
		}
		
		public abstract void BoostAction();
		
		public abstract string GetName();
		
		protected abstract IProfileManager GetProfileManager();
		
		public abstract ResourceMap GetActionCost();

		public abstract void PlaySelectSound();
		
		protected BuildingState state;
		protected int leftSecondsToAction;

		protected virtual void FixedUpdate()
		{
		}

		protected virtual void Tick()
		{
		}

		protected virtual void FinishAction()
		{
			EffectFactory.CreateEffect<FinishBuildEffect>(View)
				.Init(ParentSector.GetSectorLayerType()!=SectorLayerType.UndergroundSector)
				.Play();

			// Experience is based on lastDurationTime, the full duration, because
			// leftSecondsToAction has been counted down by now.
			GetProfileManager().AddExperience(UserProfileHelper.GetExperienceByTime(lastDurationTime), true);

			SoundManager.PlayOnce(SoundTrigger.Build_Finished,true);
			OnActionFinished.TryCall(this);

			// With cooldownItem cleared, later BoostAction calls do nothing, and StopAction and
			// OnDestroy skip the removal.
			if (cooldownItem != null)
			{
				CooldownManager.RemoveCooldown(cooldownItem);
				cooldownItem = null;
			}
		}
		
		private float lastTickTime;
		
		private int lastDurationTime;
		
		protected virtual void StartAction()
		{
			state = BuildingState.IsBuilt;
			SoundManager.PlayOnce(SoundTrigger.Builders_Sound,true);
			// The full duration is saved before CooldownTick starts decrementing
			// leftSecondsToAction.
			lastDurationTime = leftSecondsToAction;
			HintsController.Start(new BuildingHints.ProgressInformerItem {ElapsedTime = 0f, Duration = leftSecondsToAction}, gameObject);
			// The fourth argument is the elapsed time, which is 0 here; LoadAction passes its
			// resumed elapsed time in the same place.
			cooldownItem = CooldownManager.AddCooldown(leftSecondsToAction, CooldownTick, FinishAction, 0f, 1f);
			BuilderManager.OccupyWorker(ParentSector,leftSecondsToAction);
		}

		/// <summary>
		/// Restores an action already in progress and, unlike StartAction, does not occupy a
		/// worker.
		/// </summary>
		protected virtual void LoadAction(int duration, int leftTime)
		{
			state = BuildingState.IsBuilt;
			leftSecondsToAction = leftTime;
			lastDurationTime = duration;
			// Example: duration 60 and leftTime 20 resume both the hint and the cooldown at 40
			// seconds elapsed.
			HintsController.Start(new BuildingHints.ProgressInformerItem {ElapsedTime = duration - leftTime, Duration = duration}, gameObject);
			cooldownItem = CooldownManager.AddCooldown(duration, CooldownTick, FinishAction, duration - leftTime, 1f);
		}

		protected void CooldownTick()
		{
			leftSecondsToAction--;
		}
		
		public void BoostAction(int sec)
		{
			// This acts only while an action is running.
			if(cooldownItem != null)
			{
				// For sec = 10 the counter drops by 9 here, and the cooldown is advanced by 10.
				leftSecondsToAction -= sec-1;
				(cooldownItem as CooldownItem).Tick(sec);
			}
		}

		protected virtual void StopAction()
		{
			// The counter and state are reset, and the cooldown is removed so FinishAction cannot
			// fire after a cancel.
			leftSecondsToAction = 0;
			HintsController.DestroyInformer(gameObject);
			state = BuildingState.Ready;
			if (cooldownItem != null)
			{
				CooldownManager.RemoveCooldown(cooldownItem);
				cooldownItem = null;
			}
			BuilderManager.FreeWorker();
			OnActionStopped.TryCall(this);
		}

		public float GetLeftTime()
		{
			return leftSecondsToAction;
		}

		public GameObject GetPrefab()
		{
			return GamePrefabManager.GetBuildingHint(0);
		}

		/// <summary>
		/// Очищает ресурсы когда объект уничтожается
		/// </summary>
		protected virtual void OnDestroy()
		{
			this.gameManager.OnAfterPlanetLoaded -= AddInfinityCooldown;
			
			// The CooldownManager checks let teardown run even when no manager was injected.
			if(cooldownItem != null && CooldownManager != null)
			{
				CooldownManager.RemoveCooldown(cooldownItem);
				cooldownItem = null;
			}
			
			if (infinityCooldownItem != null && CooldownManager != null)
			{
				CooldownManager.RemoveCooldown(infinityCooldownItem);
				infinityCooldownItem = null;
			}
		}
	}
}

/*
 * Runs core activation: cost and duration come from game data keyed by the level of the current
 * planet's TownHall. TryStartCoreActivation hands off to the action manager, while
 * StartActivateCore sends the request directly. The response callback records the time, plays the
 * completion effect and, after timed delays, reinitialises underground sources and hides the
 * effect. GetActivationTimeLeft counts down from LastActiveTime.
 */
using System;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using src.Interfaces;
using IoC;

namespace ru.albevex.orbix.world.model.sectors
{
    public class Core : SelectedObj, ICore
    {
        [Inject] public IProfiles Profiles { protected get; set; }
        
        [Inject] public IGameDataManager GameDataManager {
			private get;
			set;
		}
		
		[Inject] public IConnection MainConnection {
			private get;
			set;
		}
		
		[Inject] public ICooldownManager CooldownManager { private get; set; }
		
		[Inject] public src.Interfaces.ISectorUIManager SectorUiManager {
			private get;
			set;
		}
		
		[Inject] public ru.albevex.orbix.world.actions.IActionManager ActionManager {
			private get;
			set;
		}
		
		[Inject] public ru.albevex.orbix.world.BuildingHints.IHintsController HintsController {
			private get;
			set;
		}
		
		public UnityEngine.Animator activateEffect;
		private const string CORE_ACTIVATION_STARTED = "CoreActivationStarted";
		private const string CORE_ACTIVATION_COMPLETE = "CoreActivationComplete";
		private const string CORE_ACTIVATION_CANCELLED = "CoreActivationCancelled";
		private ru.albevex.orbix.world.managers.ICooldownItem cooldownItem;

        public int LastActiveTime { get; set; }

        [Inject]
        public IResourceHelper ResourceHelper { protected get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }
		
		public override ru.albevex.orbix.world.common.SectorLayerType GetSectorLayerType()
		{
			return SectorLayerType.Core;			
		}
		
		public override bool GetAvailability()
		{
			return true;
		}
		
		private int GetThLevel()
		{
            // Uses the current planet, not necessarily the player's own, so costs and times follow
            // whichever planet is being viewed.
            return Profiles.CurrentPlanet.GetBuilding(BuildingType.TownHall).GetLevel();
		}
		
		public ru.albevex.orbix.world.common.ResourceMap GetCoreActivationCost()
		{
			int thLevel = GetThLevel();
			ru.albevex.orbix.external.models.CoreActivationCostData data = GameDataManager.GetCoreActivationCostData(thLevel);
			return ResourceMap.StringToResourceMap(data.CoreActivationCost);
		}
		
		public int GetActivationTimeLeft()
		{
			// For example, with a 600 s activation, current time 1000 and LastActiveTime 700, this
			// gives 600 - 300 = 300; it goes negative once the time has passed.
			return (int)GetCoreActivationTime() - (GameManager.GetCurrentTime() - LastActiveTime);
		}
		
		public float GetCoreActivationTime()
		{
			int thLevel = GetThLevel();
			return GetCoreActivationTime(thLevel);
		}

		public float GetCoreActivationTime(int thLevel)
		{
			ru.albevex.orbix.external.models.CoreActivationCostData data = GameDataManager.GetCoreActivationCostData(thLevel);
			return data.CoreActivationTimeSec;
		}
		
		private void ResponseActivateCore(Albevex.Serialization.BasicCommand cmd)
		{
			generated.com.albevex.orbix.messages.server.ActivateCoreResponse resp = 
				cmd as generated.com.albevex.orbix.messages.server.ActivateCoreResponse;
			
			// Any ActivateCoreResponse records the time and plays the activation, even one with
			// errors or a non-zero status; only status 0 applies the new source positions.
			if (resp != null)
			{
                LastActiveTime = GameManager.GetCurrentTime();
				ActivateCore(cmd);
				if (!System.String.IsNullOrEmpty(resp.errors) || resp.status != 0)
				{
					Debug.LogError(resp.errors);
				}
				
				if (resp.status == 0)
				{
					Profiles.CurrentPlanet.SetNewSourcePositions(resp.newSourcePositions);
				}
			}
		}
		
		public void TryStartCoreActivation()
		{
			ActionManager.RunAction<ru.albevex.orbix.world.actions.CoreActivationAction>();
		}
		
		public void StartActivateCore() 
		{
			generated.com.albevex.orbix.messages.client.ActivateCore req = 
				new generated.com.albevex.orbix.messages.client.ActivateCore();
			MainConnection.SendMessage(
				req,
				new System.Action<Albevex.Serialization.BasicCommand>(ResponseActivateCore)
			);
		}
		
		private void ActivateCore(Albevex.Serialization.BasicCommand cmd)
		{
			SoundManager.PlayOnce(SoundTrigger.Core_Activation_Finish);
			activateEffect.gameObject.SetActive(true);
			activateEffect.SetTrigger(CORE_ACTIVATION_COMPLETE);
			// Invoke finds methods by name, so renaming InvokeChackUndergroundSource or
			// DeactivateSprite also requires changing these strings; the effect is hidden about 3
			// s after completion.
			Invoke("InvokeChackUndergroundSource", 1.0f);
			cooldownItem = null;
			HintsController.DestroyInformer(gameObject);
		}
		
		private void InvokeChackUndergroundSource ()
		{
            Profiles.CurrentPlanet.InitUndergroundSource();
			Invoke("DeactivateSprite", 2.0f);
		}
		
		private void DeactivateSprite()
		{
			activateEffect.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Plays the sector selection sound when the core is selected.
		/// </summary>
		protected override void SelectSound()
		{
			SoundManager.PlayOnce(SoundTrigger.Sector_Select);			
		}
	}
}

/*
 * Drives the tutorial as a chain of BaseTutorialStep objects, with one of them held as the current
 * step. When the planet loads, the profile is walked from TutorialStep1 through GetNextstep until
 * some step accepts it. The step then advances through clicks on the selection adapter, through
 * TryNextStep, and through game callbacks such as training-queue changes, attack unit counts and
 * popup confirmations. ChangeMenu pushes arrow flags into the shop and info-window contexts and
 * lets the step adjust the menu and comic. FinishTutorial switches to the finish step and detaches
 * every handler attached in OnInject and Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Extensions;
using Assets.src.ru.albevex.orbix.world.model.buildings;
using generated.com.albevex.orbix.messages.mission;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.gui;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;
using src.PopupSrc;
using src.Windows.ShopUnits;
using UnityEngine;
using Building = ru.albevex.orbix.world.model.buildings.Building;
using IInitialize = IoC.IInitialize;

namespace ru.albevex.orbix.tutorial
{
	public class TutorialController : ITutorialController, IInitialize
	{
		public TutorialController()
		{
		}

		/// <summary>
		/// Invoked right before a click advances the step; TutorialSound subscribes here to stop
		/// voice lines.
		/// </summary>
		public Action OnSkipStep { get; set; }

		[Inject]
		public IGameManager GameManager { private get; set; }

		[Inject]
		public IProfiles Profiles { private get; set; }

		[Inject]
		public IInputManager InputManager { private get; set; }

		[Inject]
		public IBuilderManager BuilderManager { private get; set; }

		[Inject]
		public IAttackManager AttackManager { private get; set; }

		[Inject]
		public ICooldownManager CooldownManager { protected get; set; }

		[Inject]
		public IHintsController HintsController { protected get; set; }

		[Inject]
		public ISectorUIManager SectorUIManager { protected get; set; }

		[Inject]
		public IContainer Container { protected get; set; }

		[Inject]
		public IBattleDeckManager BattleDeckManager { protected get; set; }

		[Inject]
		public ISpawnUnitManager SpawnUnitManager { protected get; set; }

		[Inject]
		public IMenuBuilder MenuBuilder { protected get; set; }

		[Inject]
		public ITagManager TagManager { protected get; set; } 

		[Inject]
		public IPlatformDependent PlatformDependent { protected get; set; }

		/// <summary>
		/// Stays null until a step is started, so the members that dereference it without checking
		/// need ChackStepFromUserProfile or CreateState to have run first.
		/// </summary>
		private BaseTutorialStep CurrentState;

		public BaseTutorialStep GetCurrentState()
		{
			return CurrentState;
		}

		/// <summary>
		/// Replaces the step only when the current one is not already a T, so repeated calls keep
		/// the existing instance and do not re-run Init. A new instance is injected before Init so
		/// that its dependencies are set.
		/// </summary>
		private void CreateState<T>() where T : BaseTutorialStep
		{
			if (CurrentState is T == false)
			{
				CurrentState = Activator.CreateInstance<T>();
				Container.Inject(CurrentState);
				CurrentState.Init();
			}
		}

		public TutorialStepsEnum StepType
		{
			get
			{
				// With no step yet, this reports Comix1, so IsActive is true before the tutorial
				// has been evaluated.
				return CurrentState != null ? CurrentState.GetStepType() : TutorialStepsEnum.Comix1;
			}
		}

		protected MainMenuController mmController
		{
			get
			{
				return MainMenuController.Instance;
			}
		}

		protected RootContext rootContext
		{
			get
			{
				return RootModel.instance.rootContext;
			}
		}

		public bool IsActive
		{
			get
			{
				return StepType != TutorialStepsEnum.Finish;
			}
		}

		public bool IsCurrentStateClickNextState
		{
			get
			{
				if (CurrentState == null)
				{
					return false;
				}
				return CurrentState.IsClickNext();
			}
		}

		private SelectionAdapter adapter;

		private ShopUnitWindowContext shopUnitContext;
		private WindowInfoContext windowInfoContext;

		/// <summary>
		/// The click subscription is made here rather than in Init and is removed again in
		/// FinishTutorial.
		/// </summary>
		public void OnInject()
		{
			adapter = InputManager.GetAdapter<SelectionAdapter>();
			adapter.OnClick += AdapterOnOnClick;
		}

		/// <summary>
		/// Feeds a zero position through the click handler, so the same menu, activity and
		/// game-state guards apply.
		/// </summary>
		public void TryNextStep()
		{
			AdapterOnOnClick(Vector2.zero);
		}

		private void AdapterOnOnClick(Vector2 vector2)
		{
			if (!MenuBuilder.isLoaded)
			{
				return;
			}
			// A click only advances while the tutorial is running, the step advances on click, and
			// the game is in the Building state. Clicks during battle are ignored.
			if (IsActive && IsCurrentStateClickNextState && GameManager.GetCurrentState() == GameState.Building)
			{
				Extensions.TryCall(OnSkipStep);
				NextStep();
			}
		}


		/// <summary>
		/// Caches the two contexts that ChangeMenu writes to, so Init must run before any
		/// ChangeMenu call. If the profile and planet are already loaded, the step is evaluated at
		/// once instead of waiting for OnAfterPlanetLoaded.
		/// </summary>
		public void Init()
		{
			shopUnitContext = rootContext.ShopUnits;
			windowInfoContext = rootContext.BuildingInfoWindow;

			GameManager.OnAfterPlanetLoaded += ChackStepFromUserProfile;
			SectorUIManager.OnTerrainUnselected += OnTerrainUnselected;
			AttackManager.OnBattleEnded += OnBattleEnded;
			SpawnUnitManager.OnUnitUse += OnUnitUse;
			if (Profiles.UserProfile != null && Profiles.UserPlanet != null)
			{
				ChackStepFromUserProfile();
			}
		}

		public int VersionTutorial()
		{
			int version = 1;
			try
			{
			}
			catch
			{
			}
			return version;
		}

		/// <summary>
		/// Removing a handler that is already detached is a no-op in C#, and CreateState keeps an
		/// existing finish step, so reaching this more than once from NextStep or ChangeMenu does
		/// no harm.
		/// </summary>
		void FinishTutorial()
		{
			CreateState<TutorialStepFinish>();
			GameManager.OnAfterPlanetLoaded -= ChackStepFromUserProfile;
			SectorUIManager.OnTerrainUnselected -= OnTerrainUnselected;
			AttackManager.OnBattleEnded -= OnBattleEnded;
			SpawnUnitManager.OnUnitUse -= OnUnitUse;

			adapter.OnClick -= AdapterOnOnClick;
			mmController.Comix.HideTweenArrow();
		}

		public void OnUnitUse(int unitId)
		{
			mmController.Comix.gameObject.SetActive(false);
			mmController.Comix.ChackFinger(false);
		}

		public void OnBattleEnded()
		{
			mmController.Comix.gameObject.SetActive(false);
			mmController.Comix.ChackFinger(false);
		}

		/// <summary>
		/// In Building state the step is re-derived from the profile. Elsewhere, the comic and
		/// finger are shown only for mission id 1 in mission mode and are hidden otherwise.
		/// </summary>
		public void ChackStepFromUserProfile()
		{
			if (GameManager.GetCurrentState() == GameState.Building)
			{
				mmController.Comix.ChackFinger(false);
				ChackStepFromUserProfile(Profiles.UserProfile);
			}
			else
			{
				if (AttackManager.IsMissions && GameManager.MissionId == 1)
				{
					mmController.Comix.gameObject.SetActive(true);
					mmController.Comix.ChackFinger(true);
				}
				else
				{
					mmController.Comix.gameObject.SetActive(false);
					mmController.Comix.ChackFinger(false);
				}
			}
		}

		/// <summary>
		/// Recurses down GetNextstep, injecting each candidate. Only the first step whose
		/// IsStartThisStep accepts the profile becomes current and gets Init, and a tag is sent for
		/// it unless it is the finish step.
		/// </summary>
		private void StartFirstAcceptingStep(IUserProfile playerProfile, BaseTutorialStep stap)
		{
			Container.Inject(stap);
			if (stap.IsStartThisStep(playerProfile))
			{
				if (stap is TutorialStepFinish == false)
				{
					TagManager.SendTag("TutorialStep=" + stap.GetType());
				}
				CurrentState = stap;
				CurrentState.Init();
			}
			else
			{
				StartFirstAcceptingStep(playerProfile, stap.GetNextstep());
			}
		}

		public void ChackStepFromUserProfile(IUserProfile playerProfile)
		{
			if (GameManager.LoadingInBattle)
				return;
			TutorialStep1 step = new TutorialStep1();

			// Any RenameAct value other than Settings.COUNT_START_RENAME ends the tutorial at
			// once, without walking the steps.
			if (GameManager.RenameAct != Settings.COUNT_START_RENAME)
			{
				FinishTutorial();
				return;
			}


			StartFirstAcceptingStep(playerProfile, step); 

			// ChangeMenu is not called here directly; it runs from the coroutine below.
			mmController.StartCoroutine(AfterInitMenu());
		}

		/// <summary>
		/// Two end-of-frame waits put ChangeMenu two frames after the step was chosen.
		/// </summary>
		private IEnumerator AfterInitMenu()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			ChangeMenu(StepType);
		}

		/// <summary>
		/// Re-picks the step from mission results and only reads missions[0]. If that mission is
		/// not passed, a camp with 0 free space gives TutorialStep13 even when barracks exist;
		/// otherwise an existing barracks gives MaxQueueInBarrack and a missing one gives
		/// BuildBarrackOpenShop. The army camp must exist.
		/// </summary>
		private void GetAllMissions(GetMissionsResponse data)
		{
			if (StepType == TutorialStepsEnum.BuildAlchemistOpenShop)
			{
				ChangeMenu(StepType);
				return;
			}

			if (data.missions[0].passed)
			{
				CreateState<TutorialStepFirstVictory>();
			}
			else
			{
				IArmyCampBuilding armyCamp = Profiles.UserPlanet.GetBuilding(BuildingType.ArmyCamp) as IArmyCampBuilding;
				IBarracksBuilding barracks = Profiles.UserPlanet.GetBuilding(BuildingType.Barracks) as IBarracksBuilding;

				if (armyCamp.GetAvailableSpace() == 0)
				{
					CreateState<TutorialStep13>();
				}
				else if (barracks != null)
				{
					CreateState<TutorialStepMaxQueueInBarrack>();
				}
				else
				{
					CreateState<TutorialStepBuildBarrackOpenShop>();
				}
			}

			ChangeMenu(StepType);
		}

		private void OnTerrainUnselected()
		{
			if (CurrentState == null)
			{
				return;
			}
			CurrentState.OnTerrainUnselected();
		}

		public bool IsDefaultLogicPlanetSectorSelection()
		{
			return StepType != TutorialStepsEnum.Attack;
		}

		/// <summary>
		/// At Finish this ends the tutorial instead of moving on. Otherwise the step must be
		/// non-null, and each advance is tagged and then applied to the menu.
		/// </summary>
		public void NextStep()
		{
			if (StepType == TutorialStepsEnum.Finish)
			{
				FinishTutorial();
				return;
			}
			CurrentState = CurrentState.GetNextstep();
			TagManager.SendTag("TutorialNextStep=" + CurrentState.GetStepType());
			ChangeMenu(CurrentState.GetStepType());
		}

		/// <summary>
		/// Each flag is true for exactly one step type, so every call clears the arrows left by the
		/// previous step. After FinishTutorial the code still falls through, so the finish step's
		/// ChangeMenu and ChackComix run as well.
		/// </summary>
		public void ChangeMenu(TutorialStepsEnum step)
		{
			if (step == TutorialStepsEnum.Finish)
			{
				FinishTutorial();
			}

			shopUnitContext.IsShowArrowOverPikmen = step == TutorialStepsEnum.MaxQueueInBarrack;
			shopUnitContext.IsShowArrowOverBoostBuyUnit = step == TutorialStepsEnum.BuyPikemans;

			windowInfoContext.IsShowArrowUpgrade = step == TutorialStepsEnum.UpdateTownHallOpenWindow;

			CurrentState.ChangeMenu(step);
			CurrentState.ChackComix(step);
		}

		/// <summary>
		/// When the last attacking unit is gone during the Attack step, this stops the archer
		/// tower's attack script if it is a DefenseBuilding, removes the informers on the tower and
		/// the town hall, unblocks the GUI and clears cooldowns before advancing. Both buildings
		/// must exist.
		/// </summary>
		public void OnChangeAttackUnitCount(int unitCount)
		{
			if (unitCount == 0 && StepType == TutorialStepsEnum.Attack)
			{
				IBuilding archerTower = Profiles.UserPlanet.GetBuilding(BuildingType.ArcherTower);
				IBuilding townHall = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall);
				DefenseBuilding defenseBuilding = archerTower as DefenseBuilding;
				if (defenseBuilding != null)
				{
					defenseBuilding.DeactivateAttackScript();
				}
				HintsController.DestroyInformer(archerTower.GetGameObject());
				HintsController.DestroyInformer(townHall.GetGameObject());

				mmController.SetBlockGui(false, false);
				CooldownManager.Clear();
				NextStep();
			}
		}

		/// <summary>
		/// The finish-now and confirm-new-building buttons always get the arrow; any other button
		/// is left to the current step.
		/// </summary>
		public void OnAddPopUpBtn(PopupButtonBase btn)
		{
			if (btn is PopupButtonFinishNow)
			{
				mmController.Comix.ShowTweenArrow(btn.gameObject);
			}
			else if (btn is PopupButtonConfirmNewBuilding)
			{
				mmController.Comix.ShowTweenArrow(btn.gameObject);
			}
			else if (CurrentState != null)
			{
				CurrentState.SetArrowInPopUpBtn(btn);
			}
		}

		/// <summary>
		/// The base button type comes first and the two attack building popups always come last.
		/// When the tutorial is inactive the list has exactly these three entries.
		/// </summary>
		public List<Type> GetAvailablePopUpBtns()
		{
			var available = new List<Type>();
			available.Add(typeof(PopupButtonBase));
			if (IsActive && CurrentState != null)
			{
				available.AddRange(CurrentState.GetAvailablePopUpBtns());
			}

			available.Add(typeof(PopupAttackCancelNewBuilding));
			available.Add(typeof(PopupAttackConfirmNewBuilding));
			
			return available;
		}

		public void OnPopupButtonCancelNewBuilding()
		{
			mmController.ShowMessageRed(Localization.Get("NoInTutorial"));
		}

		public void OnPopupButtonConfirmNewBuilding()
		{
			// This advances only when the step asks to move on before the building is created;
			// CurrentState must be set while active.
			if (IsActive && CurrentState.IsNextStateBeforeCreateBuilding())
			{
				NextStep();
			}
		}

		/// <summary>
		/// This forwards without a null check, like the two create and upgrade-end callbacks below,
		/// so a step must already exist.
		/// </summary>
		public void OnBuildingUpgradeStart(BuildingType type)
		{
			CurrentState.OnBuildingUpgradeStart(type);
		}

		public void OnBuildingPlayAttackTownHall()
		{
			if(CurrentState != null)
				CurrentState.OnBuildingPlayAttackTownHall();
		}

		public void OnTryUseCard()
		{
			if (CurrentState != null)
				CurrentState.OnTryUseCard();
		}

		public void OnBuildingUpgradeEnd(BuildingType type)
		{
			CurrentState.OnBuildingUpgradeEnd(type);
		}

		public void OnBuildingCreateEnd(BuildingType type)
		{
			CurrentState.OnBuildingCreateEnd(type);
		}

		/// <summary>
		/// During BuyPikemans, a full camp (0 available space) advances the step. With space still
		/// free, it falls back to the MaxQueueInBarrack step so the player keeps filling the queue.
		/// </summary>
		public void OnChangeTrainingQueue(IArmyCampBuilding building)
		{
			if (StepType == TutorialStepsEnum.MaxQueueInBarrack)
			{
				mmController.Comix.HideTweenArrow();
				NextStep();
			}
			else if(StepType == TutorialStepsEnum.BuyPikemans)
			{
				if (building.GetAvailableSpace() == 0)
				{
					mmController.Comix.HideTweenArrow();
					NextStep();
				}
				else
				{
					mmController.Comix.HideTweenArrow();
					CreateState<TutorialStepMaxQueueInBarrack>();
					ChangeMenu(CurrentState.GetStepType());
				}
				
			}
		}

		public bool IsDefaultLogicShopBtnClick(ProductData Data)
		{
			if (!IsActive)
				return true;
			return CurrentState.IsDefaultLogicShopBtnClick(Data);
		}

		public void OnOpenShop(ShopPageContext page)
		{
			if (CurrentState == null)
			{
				return;
			}
			CurrentState.SetArrowInShop(page);
		}

		/// <summary>
		/// This also switches steps as a side effect: the pikemen steps become BuyPikemans, and the
		/// spell steps become BuySpell or Goodbuy depending on BattleDeckManager.IsInDeck(1, 1). It
		/// returns true only when the arrow should be shown.
		/// </summary>
		public bool IsShowArrowInDeckSetting()
		{
			if (!IsActive)
				return false;
			if (StepType == TutorialStepsEnum.BuyPikemans || StepType == TutorialStepsEnum.MaxQueueInBarrack)
			{
				CreateState<TutorialStepBuyPikemans>();
				ChangeMenu(StepType);
				return true;
			}

			if (StepType == TutorialStepsEnum.SelectAlchimiestForBuySpell || StepType == TutorialStepsEnum.BuySpell)
			{
				if (!BattleDeckManager.IsInDeck(1, 1))
				{
					CreateState<TutorialStepBuySpell>();
					ChangeMenu(StepType);
					return true;
				}
				CreateState<TutorialStepGoodbuy>();
				ChangeMenu(StepType);
				return false;
			}
			return false;
		}

		/// <summary>
		/// DefenseBuilding is the default page when no step has started.
		/// </summary>
		public ShopContext.ProductType GetShopPageType()
		{
			if (CurrentState == null)
			{
				return ShopContext.ProductType.DefenseBuilding;
			}
			return CurrentState.OpenShopPageType();
		}
	}
}

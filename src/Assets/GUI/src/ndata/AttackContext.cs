/*
 * Holds the battle screen's bindable state: mana, stars, damage percent, chests, phase, turn
 * timer, and the unit, spell and defence building lists the player picks from. Init clears and
 * refills the lists and resets the counters from the profile and attack manager. OnInject
 * subscribes to manager events, so battle start and end, spell casts, mana and chest changes, and
 * star and damage updates flow into these properties. Taps from the selection input adapter spend
 * mana and stock to spawn the selected unit or spell at the tapped world point. NextTurn switches
 * between the player and enemy turn phases, and the selection handlers clear the other lists when
 * a unit and a spell are both selected.
 */
using System;
using System.Linq;
using Assets.Common.Extensions;
using EZData;
using UnityEngine;
using IoC;
using ru.albevex.orbix;
using ru.albevex.orbix.input.manager.adapters;

namespace Assets.GUI.src.ndata
{
public class AttackContext : Context, IInitialize
{
	/// <summary>
	/// Selection input adapter taken from the input manager in OnInject; its OnClick event drives
	/// AdapterOnOnClick.
	/// </summary>
	private SelectionAdapter adapter;
	
	/// <summary>
	/// Field initializers run before this body, so the three collections already exist when their
	/// selection events are hooked here; injected managers are not set yet, so their hooks wait for
	/// OnInject.
	/// </summary>
	public AttackContext()
	{
		AvailableSpells.OnSelectionChange += OnSpellSelectedItemChanged;
		AvailableUnits.OnSelectionChange += OnUnitSelectedItemChanged;
		AvailableDefenceBuilding.OnSelectionChange += OnDefenceBuildingSelectedItemChanged;
	}
	
	/// <summary>
	/// Set to the injected BattleStats when a battle ends, so it holds the stats of the last
	/// finished battle.
	/// </summary>
	public ru.albevex.orbix.attack.IBattleStats AttackBattleStats { get; set; }

	[Inject] public ru.albevex.orbix.attack.IAttackManager AttackManager { get; set; }
	[Inject] public ISpawnUnitManager  SpawnUnitManager { get; set; }
	[Inject] public ru.albevex.orbix.world.common.IGameDataManager GameDataManager { protected get; set; }
	[Inject] public ru.albevex.orbix.world.managers.IUserProfileManager UserProfileManager { protected get; set; }
	[Inject] public ru.albevex.orbix.world.managers.IGameManager GameManager { get; set; }
	[Inject] public ru.albevex.orbix.input.manager.IInputManager InputManager { private get; set; }
	[Inject] public ru.albevex.orbix.attack.IBattleStats BattleStats { get; set; }
	[Inject] public INdataContextFactory NDataContextFactory { private get; set; }
	[Inject] public ru.albevex.orbix.settings.ITopsDataManager TopsDataManager { private get; set; }
	[Inject] public ISoundManager SoundManager { private get; set; }
	[Inject] public ru.albevex.orbix.tutorial.ITutorialController TutorialController { private get; set; }
	[Inject] public ru.albevex.orbix.test.IReplayManager ReplayManager { private get; set; }
	[Inject] public ru.albevex.orbix.attack.ITargetManager TargetManager { private get; set; }
	[Inject] public ConvertServerType ConvertServerType { private get; set; }
	[Inject] public SectorUIManager SectorUIManager { protected get; set; }
	[Inject] public ru.albevex.orbix.world.managers.IPvpStreamManager  PvpStreamManager { private get; set; }
	[Inject] public ru.albevex.orbix.world.model.IProfiles Profiles { private get; set; }
	[Inject] public ru.albevex.orbix.network.Soket.IPvpConnectionController PvpConnectionController { private get; set; }
	
	/// <summary>
	/// Reads the MainMenuController singleton on every access rather than caching it.
	/// </summary>
	private MainMenuController mmController { get { return MainMenuController.Instance; } }

	/// <summary>
	/// Invoked by CheckMana when a unit or spell costs more than the current ManaCount.
	/// </summary>
	public Action OnNotManaEnough { get; set; }
	/// <summary>
	/// Cap for ManaCount and for repriced spell costs; Init sets it to the profile's mana, the same
	/// value ManaCount starts at.
	/// </summary>
	public int MaxManaCount { get; set; }

	/// <summary>
	/// Runs once injection has completed, because every manager used here is null before that; it
	/// subscribes this context to battle, mana, chest, game state and planet load events and to
	/// taps from the selection adapter.
	/// </summary>
	public void OnInject()
	{
		AttackManager.OnBattleBegan            += OnBattleBegan;
		AttackManager.OnBattleEnded            += OnBattleEnded;
		AttackManager.OnSpellCooldownStart     += OnSpellCasted;
		AttackManager.OnManaCountChanged       += OnManaCountChanged;
		AttackManager.OnChestCountChanged      += OnChestCountChanged;
		GameManager.OnGameStateChanged         += OnGameStateChanged;
		GameManager.OnAfterPlanetLoaded        += OnAfterPlanetLoaded;
		GameManager.OnBeforePlanetLoaded       += OnBeforePlanetLoaded;
		adapter = InputManager.GetAdapter<SelectionAdapter>();
		adapter.OnClick += AdapterOnOnClick;
		// The value is scaled by 100 and floored: 0.537 gives 53 and a win flag, and 0.499 gives
		// 49 and no win, so victory starts at exactly 50.
		BattleStats.OnChangeDamagePercent += v =>
		{
			DamagePercent = Mathf.FloorToInt(v * 100);
			IsVictory = DamagePercent >= 50;
		};
		BattleStats.OnChangeStars += v =>
		{
			if (StarsCount > 0)
			{
				SoundManager.PlayOnce(SoundTrigger.Star_Get);
			}
			StarsCount = v;
		};
	}
	
	/// <summary>
	/// Adds i and caps at MaxManaCount: with ManaCount 90, MaxManaCount 100 and i 20, the sum 110
	/// is not below the cap, so ManaCount becomes 100; no lower bound is applied.
	/// </summary>
	void OnManaCountChanged(int i)
	{
		ManaCount = ManaCount + i < MaxManaCount ? ManaCount + i : MaxManaCount;
	}

	/// <summary>
	/// Accumulates the delta with no cap; Init resets it to 0.
	/// </summary>
	void OnChestCountChanged(int i) { ChestCount = ChestCount + i; }

	#region CONTEXT
			
	/// <summary>
	/// Localization key for the status label; OnAfterPlanetLoaded and OnBattleBegan set it to the
	/// observation, attack or replay text key.
	/// </summary>
	private readonly Property<string> _privateStatusKeyProperty = new Property<string>();
	public Property<string> StatusKeyProperty{get { return this._privateStatusKeyProperty; }}
	
	public string StatusKey
	{
		get { return StatusKeyProperty.GetValue(); }
		set { StatusKeyProperty.SetValue(value); }
	}
		
	/// <summary>
	/// Created lazily by OnBattleEnded on the first battle end and reused after that.
	/// </summary>
	public readonly VariableContext<AttackVictoryScreenContext> VictoryScreenEzVariableContext = new VariableContext<AttackVictoryScreenContext>(null);

	public AttackVictoryScreenContext VictoryScreen
	{
		get { return VictoryScreenEzVariableContext.Value; }
		set { VictoryScreenEzVariableContext.Value = value; }
	}
		
	public readonly VariableContext<PlayerContext> PlayerEzVariableContext = new VariableContext<PlayerContext>(null);

	public PlayerContext Player
	{
		get { return PlayerEzVariableContext.Value; }
		set { PlayerEzVariableContext.Value = value; }
	}
		
	/// <summary>
	/// Filled from the current replay in OnAfterPlanetLoaded, and only while a replay is playing.
	/// </summary>
	public readonly VariableContext<PlayerContext> ReplayDefenderEzVariableContext = new VariableContext<PlayerContext>(null);

	public PlayerContext ReplayDefender
	{
		get { return ReplayDefenderEzVariableContext.Value; }
		set { ReplayDefenderEzVariableContext.Value = value; }
	}
		
	public readonly VariableContext<PlayerContext> ReplayAttackerEzVariableContext = new VariableContext<PlayerContext>(null);

	public PlayerContext ReplayAttacker
	{
		get { return ReplayAttackerEzVariableContext.Value; }
		set { ReplayAttackerEzVariableContext.Value = value; }
	}
		
	public readonly VariableContext<PlayerContext> PlayerOfCurrentPlanetEzVariableContext = new VariableContext<PlayerContext>(null);

	public PlayerContext PlayerOfCurrentPlanet
	{
		get { return PlayerOfCurrentPlanetEzVariableContext.Value; }
		set { PlayerOfCurrentPlanetEzVariableContext.Value = value; }
	}
		
	/// <summary>
	/// Both cup values are fetched from the attack manager when the game enters the Attack state.
	/// </summary>
	private readonly Property<int> _privateTotalPossibleCupsProperty = new Property<int>();
	public Property<int> TotalPossibleCupsProperty{get { return this._privateTotalPossibleCupsProperty; }}
	
	public int TotalPossibleCups
	{
		get { return TotalPossibleCupsProperty.GetValue(); }
		set { TotalPossibleCupsProperty.SetValue(value); }
	}
		
	private readonly Property<int> _privateDefeatCupsProperty = new Property<int>();
	public Property<int> DefeatCupsProperty{get { return this._privateDefeatCupsProperty; }}
	
	public int DefeatCups
	{
		get { return DefeatCupsProperty.GetValue(); }
		set { DefeatCupsProperty.SetValue(value); }
	}
		
	/// <summary>
	/// Updated from BattleStats.OnChangeStars; Init resets it to 0.
	/// </summary>
	private readonly Property<int> _privateStarsCountProperty = new Property<int>();
	public Property<int> StarsCountProperty{get { return this._privateStarsCountProperty; }}
	
	public int StarsCount
	{
		get { return StarsCountProperty.GetValue(); }
		set { StarsCountProperty.SetValue(value); }
	}
		
	private readonly Property<int> _privateDamagePercentProperty = new Property<int>();
	public Property<int> DamagePercentProperty{get { return this._privateDamagePercentProperty; }}
	
	public int DamagePercent
	{
		get { return DamagePercentProperty.GetValue(); }
		set { DamagePercentProperty.SetValue(value); }
	}
		
	/// <summary>
	/// Starts at the profile's mana in Init; taps lower it by the cost spent, and
	/// OnManaCountChanged raises it up to MaxManaCount.
	/// </summary>
	private readonly Property<int> _privateManaCountProperty = new Property<int>();
	public Property<int> ManaCountProperty{get { return this._privateManaCountProperty; }}
	
	public int ManaCount
	{
		get { return ManaCountProperty.GetValue(); }
		set { ManaCountProperty.SetValue(value); }
	}
		
	private readonly Property<bool> _privateShowChestIconProperty = new Property<bool>();
	public Property<bool> ShowChestIconProperty{get { return this._privateShowChestIconProperty; }}
	
	public bool ShowChestIcon
	{
		get { return ShowChestIconProperty.GetValue(); }
		set { ShowChestIconProperty.SetValue(value); }
	}
		
	private readonly Property<int> _privateChestCountProperty = new Property<int>();
	public Property<int> ChestCountProperty{get { return this._privateChestCountProperty; }}
	
	public int ChestCount
	{
		get { return ChestCountProperty.GetValue(); }
		set { ChestCountProperty.SetValue(value); }
	}
		
	private readonly Property<bool> _privateDisplayNextButtonProperty = new Property<bool>();
	public Property<bool> DisplayNextButtonProperty{get { return this._privateDisplayNextButtonProperty; }}
	
	public bool DisplayNextButton
	{
		get { return DisplayNextButtonProperty.GetValue(); }
		set { DisplayNextButtonProperty.SetValue(value); }
	}
		
	/// <summary>
	/// Values this class assigns: 0 in Init, 1 in InitAtackState or when a live battle begins, 3
	/// when a battle begins during a replay, 2 when a battle ends, 4 in InitPlayerTurn and 5 in
	/// InitEnemyTurn.
	/// </summary>
	private readonly Property<int> _privateAttackPhaseProperty = new Property<int>();
	public Property<int> AttackPhaseProperty{get { return this._privateAttackPhaseProperty; }}
	
	public int AttackPhase
	{
		get { return AttackPhaseProperty.GetValue(); }
		set { AttackPhaseProperty.SetValue(value); }
	}
		
	/// <summary>
	/// The selected item in the unit and spell lists decides what a tap spends; the counts in this
	/// defence list decide in InitPlayerTurn whether the battle start is sent at once.
	/// </summary>
	private readonly Collection<AttackDefenceBuildingItemContext> _privateAvailableDefenceBuilding = new Collection<AttackDefenceBuildingItemContext>(false);
	public Collection<AttackDefenceBuildingItemContext> AvailableDefenceBuilding
	{
		get { return this._privateAvailableDefenceBuilding; }
	}
		
	private readonly Collection<AttackUnitItemContext> _privateAvailableUnits = new Collection<AttackUnitItemContext>(false);
	public Collection<AttackUnitItemContext> AvailableUnits
	{
		get { return this._privateAvailableUnits; }
	}
		
	private readonly Collection<AttackSpellItemContext> _privateAvailableSpells = new Collection<AttackSpellItemContext>(false);
	public Collection<AttackSpellItemContext> AvailableSpells
	{
		get { return this._privateAvailableSpells; }
	}
		
	private readonly Property<int> _privatePriceNextProperty = new Property<int>();
	public Property<int> PriceNextProperty{get { return this._privatePriceNextProperty; }}
	
	public int PriceNext
	{
		get { return PriceNextProperty.GetValue(); }
		set { PriceNextProperty.SetValue(value); }
	}
		
	private readonly Property<bool> _privateIsFirstMissionProperty = new Property<bool>();
	public Property<bool> IsFirstMissionProperty{get { return this._privateIsFirstMissionProperty; }}
	
	public bool IsFirstMission
	{
		get { return IsFirstMissionProperty.GetValue(); }
		set { IsFirstMissionProperty.SetValue(value); }
	}
		
	private readonly Property<bool> _privateIsReplayProperty = new Property<bool>();
	public Property<bool> IsReplayProperty{get { return this._privateIsReplayProperty; }}
	
	public bool IsReplay
	{
		get { return IsReplayProperty.GetValue(); }
		set { IsReplayProperty.SetValue(value); }
	}
		
	private readonly Property<bool> _privateIsVictoryProperty = new Property<bool>();
	public Property<bool> IsVictoryProperty{get { return this._privateIsVictoryProperty; }}
	
	public bool IsVictory
	{
		get { return IsVictoryProperty.GetValue(); }
		set { IsVictoryProperty.SetValue(value); }
	}
		
	/// <summary>
	/// Set to 30 by NextTurn at each turn switch.
	/// </summary>
	private readonly Property<int> _privateTurnTimeProperty = new Property<int>();
	public Property<int> TurnTimeProperty{get { return this._privateTurnTimeProperty; }}
	
	public int TurnTime
	{
		get { return TurnTimeProperty.GetValue(); }
		set { TurnTimeProperty.SetValue(value); }
	}
		
	#endregion
			
	/// <summary>
	/// During an attack the player must confirm in a dialog before disconnecting; otherwise it
	/// disconnects and the battle ends at once.
	/// </summary>
	public void EndBattle()
	{
		if (AttackManager.IsInAttack)
			mmController.ShowEndAttackDialog(OnEndBattle);
		else
		{
			PvpConnectionController.Disconnect();
			OnEndBattle();
		}
	}

	/// <summary>
	/// Confirmation callback for EndBattle. During an attack it invokes the manager's
	/// OnBattleEnded, which reaches this class's OnBattleEnded through the OnInject subscription;
	/// otherwise it reconnects and returns the menu to its root.
	/// </summary>
	void OnEndBattle()
	{
		PvpConnectionController.Disconnect();
		if (AttackManager.IsInAttack)
			AttackManager.OnBattleEnded.TryCall();
		else
		{
			GameManager.Reconnect();
			mmController.BackToRoot();
		}
	}

            /// <summary>
            /// Acts only outside PvP and only in the Attack game state. The unit and spell branches
            /// are checked separately, so each selected list may act on the same tap.
            /// </summary>
            public void AdapterOnOnClick(Vector2 vector2)
            {
                if (AttackManager.IsPVP)
                    return;

                if (GameManager.GetCurrentState() != ru.albevex.orbix.world.common.GameState.Attack)
                    return;

                // Converts the screen position through the main camera; the Vector2 conversion
                // drops the z component.
                Vector2 vector = Camera.main.ScreenToWorldPoint(vector2);

                if (AvailableUnits.SelectedItem != null)
                {
                    if (AvailableUnits.SelectedItem.CheckCount())
                    {
                        // The game mode sets the price. The no-mana modes make the unit free, and
                        // only the townhall-based modes charge barracks space, using the unit's
                        // BarracksSpace; other modes pass 0.
                        var manaCost = IsUnitsWithoutManaMod() ? 0 : AvailableUnits.SelectedItem.ManaCost;
                        var unitsCount = IsCalculateMaxUnitsFromTHMod() ? AvailableUnits.SelectedItem.data.BarracksSpace : 0;
                        // Mana and barracks space are both checked before anything is spent, so a
                        // failed check leaves count, space and mana unchanged; e.g. ManaCost 10
                        // with ManaCount 25 passes and leaves 15.
                        if (CheckMana(manaCost) && TargetManager.ChackBarracksSpace(unitsCount))
                        {
                            // Infinite mode keeps the stock count unchanged.
                            if (!IsInfiniteUnitsMod())
                                AvailableUnits.SelectedItem.Count--;
                            
                            TargetManager.UseBarracksSpace(unitsCount);
                            ManaCount -= manaCost;
                            SpawnUnitManager.UseUnit(AvailableUnits.SelectedItem.data, vector, false, false);
                        }
                    }
                    else if(!AvailableUnits.SelectedItem.CheckCount() && !IsInfiniteUnitsMod())
                    {
                        // Reached when the stock is used up, except in infinite mode. It shows the
                        // localized all-sent message with the unit's name; an item with null data,
                        // such as the clan castle entry, shows nothing.
                        var unitData = AvailableUnits.SelectedItem.data;
                        if (unitData != null)
                            mmController.ShowMessageRed(string.Format(Localization.Get("AllUnitsTypeSend"), Localization.Get(unitData.NameKey)));
                    }
                }

                if (AvailableSpells.SelectedItem != null)
                {
                    // Infinite mode skips the cooldown check, and CheckMana also passes in that
                    // mode.
                    if (IsInfiniteUnitsMod() || !AvailableSpells.SelectedItem.IsSpellOnCooldown())
                        if (CheckMana(AvailableSpells.SelectedItem.ManaCost))
                        {
                            var spell = AvailableSpells.SelectedItem.data;
                            Debug.Log("use spell id = " + spell.TypeID + "  lvl =" + spell.Level);
                            // Takes the item's current ManaCost; OnSpellCasted reprices the item
                            // when the manager raises OnSpellCooldownStart.
                            ManaCount -= AvailableSpells.SelectedItem.ManaCost;
                            SpawnUnitManager.UseSpell(AvailableSpells.SelectedItem.data, vector, false);
                        }
                }
}

        /// <summary>
        /// True for both townhall-based modes, with or without mana.
        /// </summary>
        bool IsCalculateMaxUnitsFromTHMod()
        {
            return GameManager.CurrentGameMode == GameModeEnum.CalculateMaxUnitsFromTHNormal ||
                   GameManager.CurrentGameMode == GameModeEnum.CalculateMaxUnitsFromTHWithoutMana;
        }
        
        bool IsInfiniteUnitsMod()
        {
            return GameManager.CurrentGameMode == GameModeEnum.InfiniteUnits;
        }
        
        /// <summary>
        /// True for the plain no-mana mode and the townhall-based no-mana mode.
        /// </summary>
        bool IsUnitsWithoutManaMod()
        {
            return GameManager.CurrentGameMode == GameModeEnum.UnitsWithoutMana ||
                   GameManager.CurrentGameMode == GameModeEnum.CalculateMaxUnitsFromTHWithoutMana;
        }
        
        /// <summary>
        /// Returns true in infinite mode or when the cost fits the current mana, so a cost equal to
        /// ManaCount passes; otherwise it fires OnNotManaEnough and returns false.
        /// </summary>
        bool CheckMana(int requireManaCount)
        {
            if (IsInfiniteUnitsMod()) return true;

            if (requireManaCount <= ManaCount) return true;

            OnNotManaEnough.TryCall();
            return false;
        }

		/// <summary>
		/// Each of the three selection handlers acts only when a unit and a spell are selected at
		/// once; it then selects index -1 in the two other lists and leaves the list that changed.
		/// </summary>
		public void OnSpellSelectedItemChanged()
		{
			if (AvailableUnits.SelectedItem != null && AvailableSpells.SelectedItem != null)
			{
				AvailableUnits.SelectItem(-1);
				AvailableDefenceBuilding.SelectItem(-1);
			}
		}

		public void OnUnitSelectedItemChanged()
		{
			if (AvailableUnits.SelectedItem != null && AvailableSpells.SelectedItem != null)
			{
				AvailableSpells.SelectItem(-1);
				AvailableDefenceBuilding.SelectItem(-1);
			}
		}

		public void OnDefenceBuildingSelectedItemChanged()
		{
			if (AvailableUnits.SelectedItem != null && AvailableSpells.SelectedItem != null)
			{
				AvailableSpells.SelectItem(-1);
				AvailableUnits.SelectItem(-1);
			}
		}

		/// <summary>
		/// Entering Attack loads the cup rewards and preselects the first unit.
		/// </summary>
		void OnGameStateChanged(ru.albevex.orbix.world.common.GameState state)
		{
			if (state == ru.albevex.orbix.world.common.GameState.Attack)
			{
				TotalPossibleCups = AttackManager.GetWinCups();
				DefeatCups = AttackManager.GetDefeatCups();
				AvailableUnits.SelectItem(0);
			}
		}

		/// <summary>
		/// Phase 1 with the first unit preselected.
		/// </summary>
		public void InitAtackState()
		{
			AttackPhase = 1;
			AvailableUnits.SelectItem(0);
		}

		/// <summary>
		/// Enemy turn: phase 5 with index -1 selected in every list.
		/// </summary>
		public void InitEnemyTurn()
		{
			AttackPhase = 5;
			AvailableSpells.SelectItem(-1);
			AvailableUnits.SelectItem(-1);
			AvailableDefenceBuilding.SelectItem(-1);
		}

		/// <summary>
		/// Player turn: phase 4 with the first defence building selected.
		/// </summary>
		public void InitPlayerTurn()
		{
			Debug.LogError("InitPlayerTurn");
			AttackPhase = 4;
			AvailableSpells.SelectItem(-1);
			AvailableUnits.SelectItem(-1);
			AvailableDefenceBuilding.SelectItem(0);

			var buildingCount = 0;
			// Sums Count over every defence item, and zero-count items add nothing; a total of 0
			// sends the battle start right away.
			for (int i = 0; i < AvailableDefenceBuilding.Count; i++)
			{
				var itemContext = AvailableDefenceBuilding.GetItem(i);
				if (itemContext.Count == 0)
					continue;

				buildingCount += itemContext.Count;
			}

			//массив атакующих пуст
			if (buildingCount == 0)
				PvpStreamManager.SendStartBattle();
		}

		/// <summary>
		/// From phase 4 this goes to the enemy turn, and from any other phase to the player turn;
		/// the timer is written as 0 and then as 30.
		/// </summary>
		public void NextTurn()
		{
			Debug.LogError("NextTurn");
			TurnTime = 0;
			TurnTime = 30;
			if (AttackPhase == 4)
				InitEnemyTurn();
			else
				InitPlayerTurn();
		}

		/// <summary>
		/// Resets all battle-screen state. PriceNext takes the first resource cost of the teleport
		/// data at the townhall level, and LINQ First throws if that cost list is empty.
		/// </summary>
		public void Init()
		{
			AvailableUnits.Clear();
			AvailableSpells.Clear();
			AvailableDefenceBuilding.Clear();

			var teleportCost = GameDataManager.GetTeleportCostData(UserProfileManager.Townhall.GetLevel());
			PriceNext = teleportCost.GetResourceBuildCost().First().Value;

			ManaCount = UserProfileManager.GetMana();
			ChestCount = 0;
			ShowChestIcon = false;
			MaxManaCount = UserProfileManager.GetMana();
			StarsCount = 0;
			DamagePercent = 0;
			AttackPhase = 0;
			DisplayNextButton = true;
			IsReplay = false;

			//add available Units
			foreach (var unitData in AttackManager.GetAvailableUnits())
				AvailableUnits.Add(new AttackUnitItemContext()
				{
					SpriteName = unitData.Icon + "_normal",
					Count = unitData.DefoltGroupCount,
					ManaCost = unitData.GetManaCost(unitData.DefoltGroupCount),
					data = unitData
				});

				
			//add casle units
			var hasClanCastleUnits = SpawnUnitManager.IsClanCastleUnitsExist() && !AttackManager.IsMissions;
			// The clan castle entry uses the barracks sprite, one use, a fixed cost of 10 and null
			// data; it is added only when castle units exist and the attack is not a mission.
			if (hasClanCastleUnits)
				AvailableUnits.Add(new AttackUnitItemContext()
				{
					SpriteName = "barracks",
					Count = 1,
					ManaCost = 10,
					data = null
				});

			//add available spells
			foreach (var spellData in AttackManager.GetAvailableSpells())
			{
				// Copies the loop item into a local so the factory lambda captures this
				// iteration's spell.
				var spell = spellData;
				AvailableSpells.Add(NDataContextFactory.Build(() => new AttackSpellItemContext()
				{
					TypeId = spell.TypeID,
					SpriteName = spell.Icon,
					ManaCost = spell.StartManaCost,
					data = spell,
				}));
			}

			//Defence
			var userPlanet = UserProfileManager.GetProfile().Planet;
			// Adds one defence item, with Count 1, for each defense building on the player's own
			// planet.
			var buildingList = userPlanet.GetBuildings<ru.albevex.orbix.world.model.buildings.DefenseBuilding>();
			foreach (var building in buildingList)
			{
				var data = building.GetBuildingData<ru.albevex.orbix.external.models.DefenseBuildingData>();

				// The weapon id comes from the building cast to DefenseBuilding, and its level
				// comes from the user profile.
				var weaponId = ((ru.albevex.orbix.world.model.buildings.DefenseBuilding) building).GetWeaponId();
				var lvl = UserProfileManager.GetWeaponLevel(weaponId);
				var weaponData = GameDataManager.GetWeapon(weaponId, 1);
				var icon = weaponData.Icon;

				AvailableDefenceBuilding.Add(new AttackDefenceBuildingItemContext()
				{
					Count = 1,
					data = data,
					SpriteName = data.Icon,
					WeaponId = weaponId,
					WeaponLvl = lvl,
				});
			}
		}

		/// <summary>
		/// Marks league tops for refresh and keeps the finished stats. It builds the victory screen
		/// once, re-inits it with the current stats and sets phase 2. Outside edit mode it restores
		/// speed 1, so a battle or replay run at 2 or 4 does not stay sped up.
		/// </summary>
		void OnBattleEnded()
		{
			TopsDataManager.IsLeaguesDirty = true;
			AttackBattleStats = BattleStats;
			if (VictoryScreen == null)
				VictoryScreen = NDataContextFactory.Build(() => new AttackVictoryScreenContext());

			VictoryScreen.Init(BattleStats);
			AttackPhase = 2;
			if (!ru.albevex.orbix.settings.Settings.IS_EDIT_MODE)
				SetSpeed1();
		}

		/// <summary>
		/// Updates every spell item whose TypeId matches: it starts the item's cooldown and
		/// reprices it from the manager, capped at MaxManaCount, so a new cost of 120 with a cap of
		/// 100 becomes 100.
		/// </summary>
		private void OnSpellCasted(int spellTypeId, float cooldown)
		{
			for (int i = 0; i < AvailableSpells.Count; ++i)
			{
				var itemContext = AvailableSpells.GetItem(i);
				if (itemContext.TypeId == spellTypeId)
				{
					itemContext.SpellCooldown = cooldown;
					itemContext.StartCooldown();
					itemContext.ManaCost = AttackManager.GetCurrentManaCost(itemContext.data);
					itemContext.ManaCost = itemContext.ManaCost > MaxManaCount ? MaxManaCount : itemContext.ManaCost;
				}
			}
		}

		/// <summary>
		/// Disables the countdown label's TweenTime when both the label and the component exist, so
		/// the countdown stops while the next planet loads.
		/// </summary>
		void OnBeforePlanetLoaded()
		{
			if (mmController.cooldownAttackLbl != null)
			{
				var cooldownAttackLblTween = mmController.cooldownAttackLbl.GetComponent<TweenTime>();
				if (cooldownAttackLblTween != null)
					cooldownAttackLblTween.enabled = false;
			}
		}

		/// <summary>
		/// Acts only in the Attack state. It shows the observation text and countdown, flags the
		/// first mission when mission 1 runs with the tutorial active, and during replay playback
		/// builds both participant contexts.
		/// </summary>
		void OnAfterPlanetLoaded()
		{
			if (GameManager.GetCurrentState() == ru.albevex.orbix.world.common.GameState.Attack)
			{
				StatusKey = "AttackStartsInText";
				UpdateObservationCountdown();
				IsFirstMission = AttackManager.IsMissions && GameManager.MissionId == 1 && TutorialController.IsActive;
				
				if (ReplayManager.IsPlayReplay)
				{
					ReplayDefender = ConvertServerType.ConvertUserProfileToPlayer(ReplayManager.CurrentPlayReplay.GetDefenderPlanet());
					ReplayAttacker = ConvertServerType.ConvertSimpleProfileToPlayer(ReplayManager.CurrentPlayReplay.GetAttackerProfile());
				}
			}
		}

		/// <summary>
		/// Starts a TweenTime on the label from the cooldown truncated to an int, with 0, the raw
		/// cooldown and format {0}; e.g. 12.7 s passes 12 and 12.7.
		/// </summary>
		void UpdateObservationCountdown()
		{
			var cooldown = AttackManager.GetObservationCountdownSec();
			var lbl = mmController.cooldownAttackLbl.gameObject;
			TweenTime.Begin(lbl, (int)cooldown, 0, cooldown, "{0}");
		}

		/// <summary>
		/// The phase checks both replay flags, but the status text checks only the replay manager.
		/// </summary>
		void OnBattleBegan()
		{
			AttackPhase = ReplayManager.IsPlayReplay || PvpConnectionController.IsPlayReplay? 3 : 1;
			StatusKey = ReplayManager.IsPlayReplay ? "ReplayEndsInText" : "AttackEndsInText";
			UpdateAttackCountdown();
		}

		/// <summary>
		/// Pulses the label's parent to scale 1.2 over 0.3 s and back to 1. onFinished is cleared
		/// first, so a reused tween does not keep callbacks from earlier pulses.
		/// </summary>
		void UpdateAttackCountdown()
		{
			var cooldown = AttackManager.GetAttackCountdownSec();
			var lbl = mmController.cooldownAttackLbl.gameObject;
			var scaler = TweenScale.Begin(lbl.transform.parent.gameObject, 0.3f, new Vector3(1.2f, 1.2f, 1.2f));
			scaler.onFinished.Clear();
			scaler.onFinished.Add(new EventDelegate(() => TweenScale.Begin(lbl.transform.parent.gameObject, 0.3f, new Vector3(1, 1, 1))));

			TweenTime.Begin(lbl, (int)cooldown, 0, cooldown, "{0}");
		}

		/// <summary>
		/// Time.timeScale scales Unity game time: 1 is normal speed, and the 2 and 4 set below run
		/// the game twice and four times as fast.
		/// </summary>
		public void SetSpeed1()
		{
			Time.timeScale = 1;
		}

		public void SetSpeed2()
		{
			Time.timeScale = 2;
		}

		public void SetSpeed4()
		{
			Debug.LogError("SetSpeed4");
			Time.timeScale = 4;
		}

		/// <summary>
		/// After the player confirms, it restores normal speed before stopping the replay,
		/// reconnecting and returning to the menu root.
		/// </summary>
		public void EndReplay()
		{
			mmController.ShowEndReplayDialog(() =>
			{
				SetSpeed1();
				ReplayManager.StopReplay();
				GameManager.Reconnect();
				mmController.BackToRoot();
			});			
		}

		public void OnClickAttackRandom()
		{
			Debug.Log("OnClickAttackRandom");
		}
}
}

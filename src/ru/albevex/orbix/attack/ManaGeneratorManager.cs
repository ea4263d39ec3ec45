/*
 * Tracks battle mana as a float capped at a maximum and mirrors it into the AttackPVP UI context
 * after every change. OnInject subscribes to AttackManager's battle begin, battle end and
 * mana-change events. A battle start computes a regeneration multiplier from the player's
 * Alchemist building and starts a cooldown that drives Update at fixed-step intervals for the
 * attack countdown. Update sums the rates of registered generators whose index is player terrain
 * and adds one step's share. UseMana and AddMana clamp mana at 0 and at the maximum.
 */
using System.Collections.Generic;
using UnityEngine;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using Assets.GUI.src.ndata;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.test;

namespace ru.albevex.orbix.attack
{
    public class ManaGeneratorManager : IManaGeneratorManager, IInitialize
    {
        [Inject] public IAttackManager AttackManager { private get; set; }
        [Inject] public IGameManager GameManager { private get; set; }
        [Inject] public IFreeCooldownManager CooldownManager { private get; set; }
        [Inject] public IUserProfileManager UserProfileManager { protected get; set; }
        [Inject] public IGameDataManager GameDataManager { protected get; set; }
        [Inject] public IAttackTerrainManager AttackTerrainManager { protected get; set; }
        [Inject] public IReplayManager ReplayManager { protected get; set; }
        [Inject] public IProfiles Profiles { protected get; set; }
        [Inject] public IPvpConnectionController PvpConnectionController { protected get; set; }

        private int maxMana;
        private float currentMana;
        private ICooldownItem cooldown;
        /// <summary>
        /// Per-second mana rate keyed by generator index; adding the same index twice keeps only
        /// the latest rate.
        /// </summary>
        private Dictionary<int, float> generators = new Dictionary<int, float>();
        private int countGenerator;
        private float generatePerSecond;
        private float multiplicator = 1;
        /// <summary>
        /// -1 differs from any non-negative floored mana, so the first UpdateView after a reset
        /// always runs CheckCardColor.
        /// </summary>
        public int LastManaCount = -1;

        public void OnInject()
        {
            AttackManager.OnBattleEnded += OnBattleEnded;
            AttackManager.OnBattleBegan += OnBattleBegan;
            AttackManager.OnManaCountChanged += AddMana;
        }

        public void Init()
        {
            var userMana = UserProfileManager.GetMana();
            // SetMaxManaCount also resets current mana to 5.
            SetMaxManaCount(userMana);
        }


        private void OnBattleEnded()
        {
            multiplicator = 1;
            generators.Clear();
        }

        private void OnBattleBegan()
        {
            //узнаем множитель от лаборатории
            short researcherId = PlanetHelper.GetBuildingIdByUniqueId(BuildingType.Alchemist.BuildingTypeId);
            multiplicator = 1f;
            // Only a battle the PvP server created has the player's planet there; a mission or the main server's attack stays at 1.
            if (PvpConnectionController.PlayerPlanet != null)
            foreach (Sector sector in PvpConnectionController.PlayerPlanet.sectors)
            {
                if (researcherId == sector.buildingId)
                {
                    var level = GameDataManager.GetBuildingData<ResearcherBuildingData>(BuildingType.Alchemist.BuildingTypeId, sector.buildingLevel).Сoefficient;
                    // The coefficient acts as a percent: a coefficient of 20 gives a multiplier of
                    // 1.2. Only the first matching sector counts.
                    multiplicator = 1f + (level * 0.01f);
                    break;
                }
            }

            generators.Clear();
            LastManaCount = -1;
            // The previous battle's generation timer is removed, so only one runs at a time.
            CooldownManager.RemoveCooldown(cooldown);
            // Update runs at fixedDeltaTime intervals for the length of the attack countdown.
            cooldown = CooldownManager.AddCooldown(AttackManager.GetAttackCountdownSec(), Update, null, 0f, Time.fixedDeltaTime);
        }

        public void AddGenerator(int index, float perSecond)
        {
            ReplayManager.OnAddGenerator(index, perSecond);
            // Any index is stored here, and Update decides on each tick whether it counts as
            // player terrain.
            generators[index] = perSecond;
        }

        public void RemoveGenerator(int index)
        {
            generators.Remove(index);
        }

        public void SetMaxManaCount(int count)
        {
            currentMana = 5;
            maxMana = count;
            UpdateView();
        }

        public void UseMana(int countUse)
        {
            currentMana -= countUse;
            if (currentMana < 0)
            {
                currentMana = 0;
            }
            UpdateView();
        }

        public void AddMana(int count)
        {
            currentMana += count;
            if (currentMana > maxMana)
            {
                currentMana = maxMana;
            }
            UpdateView();
        }

        private void Update()
        {
            generatePerSecond = 0;
            countGenerator = 0;
            foreach (KeyValuePair<int, float> g in generators)
            {
                if (AttackTerrainManager.IsPlayerTerrain(g.Key))
                {
                    generatePerSecond += g.Value;
                    countGenerator++;
                }
            }

            // Exact equality works because the clamps store maxMana itself. A full bar skips
            // generation but still refreshes the view.
            if (currentMana == maxMana)
            {
                UpdateView();
                return;
            }
            // Example: two generators at 1.5 per second on player terrain, a multiplier of 1.2 and
            // a 0.02 s step add 3 × 0.02 × 1.2 = 0.072 mana.
            var newMana = generatePerSecond * Time.fixedDeltaTime * multiplicator;
            currentMana += newMana;
            if (currentMana > maxMana)
            {
                currentMana = maxMana;
            }
            UpdateView();
        }

        private void UpdateView()
        {
            AttackPVPContext context = RootModel.instance.rootContext.AttackPVP;

            context.ManaCount = Mathf.FloorToInt(currentMana);
            // Card colors are rechecked only when the whole-number mana changes, not on every
            // fractional gain.
            if (LastManaCount != context.ManaCount)
            {
                LastManaCount = context.ManaCount;
                context.CheckCardColor();
            }
            // ManaPCT follows the fractional mana, while ManaPCTInt follows the floored count: 7.6
            // of 10 gives 0.76 and 0.7.
            context.ManaPCT = currentMana / (float)maxMana;
            context.ManaPCTInt = (float)context.ManaCount / (float)maxMana;
            context.ManaCountFloat = currentMana;
            context.MultiplicatorManaGen = multiplicator;
            context.ManaGenPerSec = generatePerSecond;
            context.CountManaGen = countGenerator;
        }

        public float GetPerSecond()
        {
            // Base rate from attack data, independent of the registered generators. For example, 2
            // per tick with 0.5 s between ticks gives 4 per second.
            return GameDataManager.GetAttackData("ManaGenerationPerTick") / GameDataManager.GetAttackData("TimeBetweenManaGenerationTicks");
        }

        public void AddMuldiplicator(float val)
        {
            // Replaces the multiplier instead of multiplying it; the next battle start or end sets
            // it again.
            multiplicator = val;
        }

        public float GetMultiplicator()
        {
            return multiplicator;
        }
    }
}

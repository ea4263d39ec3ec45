/*
 * Shared behaviour for every battle unit: it reads stats from its UnitData, turns weapon ranges
 * into world distances, tracks hit points and death, and keeps the unit registered in the
 * TargetManager list for the sector it stands in. A normal unit goes through Initialize, then Act,
 * which starts a half-second scale-up during which it cannot be attacked, then CustomUpdate on
 * each tick to refresh its sector. A display-only unit uses StaticInitialize and StaticAct instead
 * and skips sector tracking. SetDamage drives the health bar and, at zero HP, the switch to the
 * die state.
 */
using System;
using System.Linq;
using ru.albevex.orbix.external.models;
using IoC;
using Assets.Attack.Weapons.Weapons;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;
using Random = UnityEngine.Random;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.tutorial;

namespace ru.albevex.orbix.world.units
{
    /// <summary>
    /// T selects among targets and T1 supplies the candidates. T2 is the state controller type,
    /// which StaticInitialize creates through Activator, so it needs a parameterless constructor.
    /// </summary>
    public abstract class BaseUnitController<T, T1, T2> : BaseBattleController<T, T1, T2>, IUnitController
        where T : ITargetSelector
        where T1 : ITargetProvider
        where T2 : IStateController
    {
        public static int FixedUpdateCount = 0;
        protected BaseUnitController()
        {
        }

        public abstract bool IsAirUnit();
        public abstract int GetUnitId();
        public abstract bool IsInTheAir();
        public abstract float GetIdleAnimationTime();        

        /// <summary>
        /// False while the spawn scale-up runs. IsUnvailableForAttack reads it, so the unit cannot
        /// be hit until the 0.5 s cooldown in ScaleUp sets it back to true.
        /// </summary>
        protected bool isScaledUp = true;

        /// <summary>
        /// Cached parts of GetAttackRange, with -1 meaning not yet computed. P1 is the weapon range
        /// in world units and P2 is the island-to-sector range factor.
        /// </summary>
        private float GetAttackRangeP1 = -1;
        private float GetAttackRangeP2 = -1;

        [Inject]
        public IGamePrefabManager GamePrefabManager { protected get; set; }
        [Inject]
        public IHintsController HintsController { protected get; set; }
        [Inject]
        public IPvpBotManager PvpBotManager { protected get; set; }
        [Inject]
        public ITutorialController TutorialController { protected get; set; }

        public float Height { get; set; }

        /// <summary>
        /// Set by StartMagnetMoving and cleared by StopMagnetMoving or Reinitialize. CanStartWalk
        /// refuses to walk while it is set.
        /// </summary>
        public bool isFreeze { get; protected set; }

        public bool isStatic { get; protected set; }

        /// <summary>
        /// Scales incoming damage in SetDamage. AddBuffVulnerability replaces it, and a cooldown
        /// later restores 1.
        /// </summary>
        protected float vulnerabilityMultiplier = 1f;
        
        /// <summary>
        /// Index under which TargetManager lists this unit. Act sets it to -1 so that the next
        /// UpdateCurrentSector sees a change and registers the unit.
        /// </summary>
        public int SectorIndex { get; protected set; }

        public Vector3 TestPoint { get; set; }

        protected int currentHp;
        protected int maxHp;
        /// <summary>
        /// Pending timer that hides the HP bar four seconds after the last non-lethal hit. It is
        /// removed on death, at full health and on destruction.
        /// </summary>
        protected ICooldownItem hideHealthCooldown;

        public override void Initialize()
        {
            base.Initialize();

            // Priority targets come from the weapon type, and the damage multiplier is set before
            // both are handed to the selector.
            SetPriorityTargets(GetUnitData().WeaponData.TypeID);
            SetDamageMultiplierForPriorityTargets(GetUnitData().PriorityTargetDamageMultiplier);

            targetSelector.SetTargetPriority(priorityTargets);

            // Both values start at MaxHP, and the tutorial branches below only lower currentHp.
            currentHp = maxHp = GetUnitData().MaxHP;
            if (TutorialController.IsActive)
            {
                // In a tutorial on a PvP planet, enemies start weakened according to the remaining
                // training count. With 2 left, 300 max HP starts at 100 (integer division by 3);
                // with 1 left, it starts at 150.
                if (IsEnemy && PvpBotManager.CountAvailableTraining() == 2 && Profiles.IsPvpPlanet())
                {
                    currentHp = maxHp / 3;
                }

                if (IsEnemy && PvpBotManager.CountAvailableTraining() == 1 && Profiles.IsPvpPlanet())
                {
                    currentHp = maxHp / 2;
                }
            }


            // Rotates the body to the planet angle of its position so that it stands upright on
            // the surface.
            View.bodyGameObject.transform.localRotation = Quaternion.Euler(0f, 0f, UserPlanet.GetAngleByCoords(GetPosition()));
            View.InitView(IsEnemy);

            TestPoint = Vector3.zero;

        }


        public void StaticInitialize()
        {
            // The order matters: injection first, then the animator and view, then the state
            // controller is created from T2, injected and bound with BarrakInit before isStatic is
            // set.
            MonoInjection.Inject(this);
            InitAnimatorHelper();
            InitView();

            stateController = Activator.CreateInstance<T2>();
            Container.Inject(stateController);
            stateController.BarrakInit(this);
            isStatic = true;
        }


        public virtual void StaticAct()
        {
            if (isStatic)
            {
                stateController.EnterState<IIdleState>();
            }
        }

        public override void Act(bool isForceSpawn, bool isOnGround)
        {
            // A real sector index will differ from -1, so the first UpdateCurrentSector adds the
            // unit to TargetManager.
            SectorIndex = -1;
            // A forced spawn appears at full size at once and skips the scale-up and its window in
            // which the unit cannot be attacked.
            if (!isForceSpawn)
            {
                ScaleUp();
            }
        }

        protected virtual void ScaleUp()
        {
            isScaledUp = false;
            View.baseGameObject.transform.localScale = new Vector3(0f, 0f, 0f);

            // The scale goes from zero to 1 over 0.5 s, and a matching 0.5 s cooldown flips
            // isScaledUp, so the unit becomes attackable when the tween ends.
            TweenScale tween = TweenScale.Begin(View.baseGameObject, 0.5f, new Vector3(1f, 1f, 1f));
            CooldownManager.AddCooldown(0.5f, null, () =>
            {
                isScaledUp = true;
            });
            tween.PlayForward();
        }

        /// <summary>
        /// is unit in idle
        /// </summary>
        public bool CheckIdle()
        {
            return stateController.IsIdleState();
        }

        public virtual void Reinitialize()
        {
            isFreeze = false;
            
        }

        public virtual void StopMagnetMoving()
        {
            isFreeze = false;
        }

        public virtual float GetFalingDeathSpeed()
        {
            // The default falling-death speed is a fifth of FallingSpeed; subclasses use other
            // divisors.
            return GetUnitData().FallingSpeed / 5f;
        }

        public virtual float GetFalingDeathHeightAdd()
        {
            return 0f;
        }

        public virtual void StartMagnetMoving()
        {
            // Stops the current state, gives up its attacker slot on the target and notifies the
            // targets that watch it before freezing.
            stateController.ForceStopCurrentState();

            if(CurrentTarget != null)
            {
                TargetManager.RemoveAttacker(CurrentTarget, GetTargetBase());
            }
            TargetManager.InformAllTargetsAboutStateChanged(this);
            isFreeze = true;

            // The on-screen base position is captured before the child transforms are reset,
            // because those resets move it. The root is then put back at that point so that the
            // unit does not jump.
            Vector2 pos = GraphicPosition;
            View.TransformBody(Vector3.zero, Quaternion.identity);
            transform.localRotation = Quaternion.identity;

            View.TransformHeight(Vector3.zero, Quaternion.identity);
            View.TransformBase(Vector3.zero, Quaternion.identity);

            ResetRotation();

            GetRootGameObject().transform.position = pos;

            View.bodyGameObject.transform.localRotation = Quaternion.Euler(0f, 0f, UserPlanet.GetAngleByCoords(GraphicPosition));
        }
        
        public virtual void SetPhysicalPositionByGraphicPosition()
        {
            // Turns the graphic position back into the physical one. Air units keep their distance
            // from the planet centre as Height. Ground units get Height 0 and are placed on the
            // surface at that angle, on an island or not.
            Height = IsAirUnit() ? Vector2.Distance(GraphicPosition, UserPlanet.GetCenter()) : 0;
            Vector2 toPos = GraphicPosition;
            var angle = UserPlanet.GetAngleByCoords(toPos);
			
            transform.localPosition = 
                (IsAirUnit()) ? (Vector3)UserPlanet.GetPointByAngle(angle, Height) : (Vector3)UserPlanet.GetPointByAngle(angle, UserPlanet.IsPositionOnIsland(GetPosition()), 0f);
            transform.localRotation = Quaternion.identity;

            View.bodyGameObject.transform.localRotation = Quaternion.Euler(0f, 0f, angle);


            View.heightGameObject.transform.localPosition = Vector3.zero;
            View.TransformBase(Vector3.zero, Quaternion.identity);
        }

        public override ITargetBase GetTargetBase()
        {
            return this;
        }

        public virtual bool IsFalingDeath()
        {
            return false;
        }

        public virtual string[] GetFalingDeathAnimClips()
        {
            return null;
        }


        public virtual bool IsRotateInFalingDeath()
        {
            return false;
        }

        public virtual float GetAngleInRotateFalingDeath()
        {
            return AttackManager.AttackRandom.Range(30, 60);
        }
        
        public void AgritTargetsInSplashRadius(ITargetBase target)
        {
            AgritTargetsInRange(target.VulnerabilityCenter, GetSplashRadius());
        }

        #region Unit primitive data

        public void SetUnitData(UnitData data)
        {
            this.data = data;
        }

   
        public ru.albevex.orbix.external.models.UnitData GetUnitData()
        {
            return data;
        }

        protected UnitData data;

        public override float GetAttackRange(ITargetBase target = null)
        {

            // Computed once, on the first call; later changes to WeaponData or to the sector size
            // are not picked up. attackRangeMultiplier is applied on each call.
            if(GetAttackRangeP1 == -1)
            {
                GetAttackRangeP1 = WeaponData.AttackRange * UserPlanet.GetSectorArcLengthAtGround();
                GetAttackRangeP2 = 1f + WeaponData.AttackRangeBonusOnIsland;
            }

            var result = GetAttackRangeP1 * attackRangeMultiplier;

            // An island unit aiming at a ground target on the sector layer gets the island bonus.
            // With range 2, arc 100 and bonus 0.5, P1 is 200 and the result is 200 × 1.5 = 300 at
            // multiplier 1. Air targets never get the bonus.
            if (target != null && GetLayer() == SectorLayerType.Island && target.GetLayer() == SectorLayerType.Sector && !(target is IAirUnitController))
            {
                return result * GetAttackRangeP2;
            }
			
			return result;
        }
		
		public override float GetAttackSpeed()
		{
			return WeaponData.AttackSpeed * attackSpeedMultiplicator;
		}
		
		public override int GetAttackDamage()
		{
			return Mathf.RoundToInt(WeaponData.AttackDamage);
		}
        
        protected float GetSplashRadius()
        {
            return WeaponData.SplashRadius;
        }

        public override float GetBlindSpot()
        {
            // Like the attack range, the blind spot is stored in sector arcs and scaled to world
            // units.
            return WeaponData.BlindSpot * UserPlanet.GetSectorArcLengthAtGround();
        }

		protected override void InitWeapon()
        {
			var bullet = GamePrefabManager.GetBullet(WeaponData.InternalName);
            // The weapon is built from the bullet prefab named after the weapon and uses this
            // unit's target provider.
            weapon = new WeaponTemplate(bullet, WeaponData, targetProvider, this);
            Container.Inject(weapon);
        }


        #endregion


        private void OnDrawGizmos()
        {
			// Editor drawings: the attack range in red, the vulnerability circle in green and,
			// once TestPoint is set, a yellow circle there.
			if (!isStatic)
			{
	            AlbevexHelper.DrawCircle(GetPosition(), GetAttackRange(), Color.red);
	            AlbevexHelper.DrawCircle(GetPosition(), VulnerabilityRadius, Color.green);

	            if (TestPoint != Vector3.zero)
	            {
		            AlbevexHelper.DrawCircle(TestPoint, VulnerabilityRadius, Color.yellow);
	            }
			}
        }

        public virtual void PlayDropSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Drop_Unit_Parachute, true);
        }

        public override void PlayAttackSound()
        {
            try
            {
                // The sound name is built from the type id plus one, so TypeID 0 gives
                // Attack_Unit_1. Enum.Parse throws when no such trigger exists, and the catch then
                // skips the sound.
                var sound = (SoundTrigger)Enum.Parse(typeof(SoundTrigger), "Attack_Unit_" + (GetUnitData().TypeID + 1));
                SoundManager.PlayOnce(sound, true);
            }
            catch { }
        }

        protected override bool CanStartWalk()
        {
            return base.CanStartWalk() && !IsDying && !isFreeze;
        }

        protected override void PointTarget()
        {
            if (CurrentTarget != null)
            {
                // Static targets always get a pointer; moving ones get it only when this unit is
                // an enemy.
                if (!CurrentTarget.IsDynamic || GetTargetBase().IsEnemy)
                {
                    CurrentTarget.SetPointer();
                }
            }
        }

        public override void ForceDestroy()
        {
            base.ForceDestroy();
            // Marks the unit as dying so that it is no longer attackable, cancels the HP bar timer
            // and hands the unit to TargetManager. The flag passed is true for the non-enemy side.
            IsDying = true;
            CooldownManager.RemoveCooldown(hideHealthCooldown);
            TargetManager.DestroyUnit(this, !IsEnemy);
        }

        protected override void OnDestroy()
        {
            // Removes the unit from the sector under its current world position, which is looked
            // up again rather than read from SectorIndex.
            PlanetSector sector = UserPlanet.GetSectorByWorldPosition(transform.position);
            TargetManager.RemoveUnit(sector.Index, GetTargetBase());
            base.OnDestroy();
            CooldownManager.RemoveCooldown(hideHealthCooldown);
            IsDying = true;
        }

        public void UpdateCurrentSector()
        {
            PlanetSector sector = UserPlanet.GetSectorByWorldPosition(transform.position);
            // Keeps TargetManager's per-sector lists in step with movement: when the index
            // changes, the unit is removed under the old index and then added under the new one.
            if (sector.Index != SectorIndex)
            {
                TargetManager.RemoveUnit(SectorIndex, GetTargetBase());
                SectorIndex = sector.Index;
                TargetManager.AddUnit(SectorIndex, GetTargetBase());
            }
        }

        public override void CustomUpdate()
        {
            base.CustomUpdate();
            if (!isStatic)
            {
                // Units that are dying, destroyed, still scaling up or in a finished battle are
                // not re-registered.
                if (GetTargetBase().IsUnvailableForAttack) return;
                UpdateCurrentSector();
            }
        }

        protected virtual string GetDieSound()
        {
            // Uses the same naming as attack sounds, so TypeID 2 gives Death_Unit_3.
            return "Death_Unit_" + (GetUnitData().TypeID + 1);
        }

        public void FindTargetAndTurn()
        {
            if (FindTarget())
            {
                ChooseDirection(CurrentTarget.VulnerabilityCenter);
            }
        }

        BaseMiniIconEffect miniIcon;
        ICooldownItem cooldownMiniIcon;
        public void ShowIconEffect<T0>(float lifeTime) where T0 : BaseMiniIconEffect
        {
            // Only one mini icon exists at a time: a running one has its timer cancelled and is
            // destroyed before the new one starts.
            if (cooldownMiniIcon != null)
            {
                CooldownManager.RemoveCooldown(cooldownMiniIcon);
                OnEndShowIconEffect();
            }
            miniIcon = (BaseMiniIconEffect)EffectFactory.CreateEffect<T0>(View.effectParent);
            
            miniIcon.Init(lifeTime);
            miniIcon.Play();
 
            // After lifeTime, OnEndShowIconEffect destroys the icon and clears both fields, so the
            // next call finds no running icon.
            cooldownMiniIcon = CooldownManager.AddCooldown(lifeTime, null, OnEndShowIconEffect);
        }

        private void OnEndShowIconEffect()
        {
            if (miniIcon != null)
            {
                GameObject.Destroy(miniIcon.gameObject);
            }
            cooldownMiniIcon = null;
            miniIcon = null;
        }


        public override void AddBuffSpeedMultiplier(float duration, float value, float attackSpeedMultiplicator = 1f)
        {
            base.AddBuffSpeedMultiplier(duration, value, attackSpeedMultiplicator);
            // Buff icons are skipped while the unit is falling and last one second longer than the
            // effect.
            if(!this.IsInState<FallingState>())
                this.ShowIconEffect<SpellSpeedMiniIconEffect>(duration + 1);
        }

        public override void Freeze(float cooldown)
        {
            base.Freeze(cooldown);
            if(!this.IsInState<FallingState>())
                this.ShowIconEffect<SpellSnowflakeMiniIconEffect>(cooldown + 1);
        }

        #region IHealthController
        /// <summary>
        /// The float casts avoid integer division, so 150 of 300 gives 0.5.
        /// </summary>
        public float HPInPercent { get { return (float) currentHp / (float) maxHp; } }

        public int CurrentHp()
        {
            return currentHp;
        }

        public int MaxHp()
        {
            return maxHp;
        }

        public int Level()
        {
            if(GetUnitData() != null)
                return GetUnitData().Level;

            return 0;
        }


        public void SetDamage(int damage)
        {
            // Hits on units that are dying, destroyed, still scaling up or in a finished battle
            // are ignored.
            if (IsUnvailableForAttack) return;

            // The damage is rounded up after the multiplier: 10 at 1.25 becomes 13, and 1 at 0.5
            // still deals 1.
            damage = Mathf.CeilToInt(damage * vulnerabilityMultiplier);

            currentHp -= damage;

            // Negative damage heals, but never above maxHp.
            if (currentHp > maxHp)
            {
                currentHp = maxHp;
            }
            // Не будем обновлять хп бар при полном хп
            if (HPInPercent >= 1)
            {
                // At full health, the pending hide timer is also dropped along with the bar.
                HintsController.DestroyInformer(View.heightGameObject);
                CooldownManager.RemoveCooldown(hideHealthCooldown);
                return;
            }


            if (currentHp <= 0)
            {
                // On death, the bar goes, the attacker slot on the target is released and the
                // current state is forced to stop so that the die state can be entered. The death
                // sound, the die state, OnDieState and a state-change notice to all targets follow
                // in that order.
                currentHp = 0;
                // Прячем бар ХП при смерти
                HintsController.DestroyInformer(View.heightGameObject);
                /// Прерывание состояния, чтобы задействовать состояние "Смерти"
                if (CurrentTarget != null)
                {
                    TargetManager.RemoveAttacker(CurrentTarget, GetTargetBase());
                }
                stateController.ForceStopCurrentState();

                try
                {
                    // If no SoundTrigger matches GetDieSound's name, Enum.Parse throws and the
                    // exception is swallowed, so the death still proceeds.
                    SoundManager.PlayOnce((SoundTrigger)Enum.Parse(typeof(SoundTrigger), GetDieSound()), true);
                }
                catch { }
                stateController.EnterState<IDieState>();
                

                OnDieState();
                TargetManager.InformAllTargetsAboutStateChanged(this);
                CooldownManager.RemoveCooldown(hideHealthCooldown);
            }
            else
            {
                // A non-lethal hit refreshes the HP tooltip and restarts the 4 s timer, so the bar
                // hides 4 s after the latest hit.
                HintsController.Reset<BaseBuildingHintInformer>(new HPTooltipItem { pct = HPInPercent, lvl= Level(), isEnemy = IsEnemy}, View.heightGameObject);

                CooldownManager.RemoveCooldown(hideHealthCooldown);
                hideHealthCooldown = CooldownManager.AddCooldown(4, null, () =>
                {
                    HintsController.DestroyInformerWithHide(View.heightGameObject);
                });
            }
        }

        protected virtual void OnDieState()
        {
            TargetManager.InformDeathUnit(this);
        }
        #endregion

        #region ITargetBase
        public bool IsEnemy { get; set; }
        public virtual float VulnerabilityRadius { get { return 25f; } }
        public virtual Vector2 VulnerabilityCenter { get { return GetPosition(); } }
        /// <summary>
        /// Read from the view's base rather than from this transform; StartMagnetMoving relies on
        /// it to keep the unit in place.
        /// </summary>
        public Vector2 GraphicPosition { get { return View.GetBasePos(); } }

        public bool IsDying { get; set; }
        public bool HasPointer { get; set; }
        public Transform Transform { get { return transform; } }
        public bool IsOnGround { get { return !IsInTheAir(); } }

        public virtual bool LowFlying { get { return false; } }

        public bool IsDynamic
        {
            get
            {
                return true;
            }
        }

        public GameObject GetEffectParentGameObject()
        {
            return View.effectParent;
        }

        public virtual void SetPointer()
        {
            if (!HasPointer)
            {
                // HasPointer keeps a second pointer effect from being created while one is set.
                AttackTargetEffect pointer = EffectFactory.CreateEffect<AttackTargetEffect>(View.baseGameObject);
                pointer.SetTarget(this);
                pointer.Play();
                HasPointer = true;
            }
        }


        #endregion

        #region IStateAI
        public void OnTargetStateChanged()
        {
            FindTarget(false);
        }
        #endregion

        Vector3 oldLayerGetPos = Vector3.zero;
        SectorLayerType oldLayer = SectorLayerType.None;
        /// <summary>
        /// Caches the layer and repeats the sector lookup only when the x or y of the position has
        /// changed since the last call.
        /// </summary>
        public virtual SectorLayerType GetLayer()
        {
            Vector3 pos = GetPosition();
            if (oldLayerGetPos.x != pos.x || oldLayerGetPos.y != pos.y)
            {
                oldLayerGetPos = pos;
                oldLayer = GetSector().GetSectorLayerType();
            }
            return oldLayer;
        }

        public override bool IsUnvailableForAttack
        {
            get
            {
                // True if the unit is dying, the battle is over, the unit is destroyed or it is
                // still scaling up.
                return IsDying || AttackManager.IsBattleEnd || IsDestroyed || !isScaledUp;
            }
        }

        private TargetTypeEnum _TargetType = TargetTypeEnum.none;
        public TargetTypeEnum TargetType
        {
            get
            {
                // Read from UnitData on first access; the value none marks that it has not been
                // read yet.
                if(_TargetType == TargetTypeEnum.none)
                {
                    _TargetType = GetUnitData().TargetType;
                }
                return _TargetType;
            }
        }
        
        public virtual void AddBuffVulnerability(float duration, float value)
        {
            // The multiplier is replaced, not stacked. After duration, a cooldown stepping by
            // fixedDeltaTime sets it back to 1.
            vulnerabilityMultiplier = value;
            CooldownManager.AddCooldown(duration, null, () =>
            {
                vulnerabilityMultiplier = 1;
            }, 0f, Time.fixedDeltaTime);
        }


        public float GetVulnerabilityMultiplier()
        {
            return vulnerabilityMultiplier;
        }

        public bool[] GetTagMask()
        {
            return GetUnitData().GetTagMask();
        }
    }
}

/*
 * Moves a pooled projectile by handing its flight to a strategy object picked from the weapon's
 * BulletType. Initialize injects dependencies and creates that strategy. ShootAt places the
 * bullet, asks the strategy for the flight duration and starts the loop effect. Each FixedUpdate
 * passes normalized progress to the strategy until the duration is used up; OnTargetReached then
 * spawns the end effect, invokes the callback and returns the object to the pool. Initialize must
 * run before ShootAt, which does nothing while no strategy exists.
 */
using System;
using System.Collections.Generic;
using ru.albevex.orbix.world.effects;
using Assets.Attack.Weapons.Weapons;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets.Base
{
    public class BulletBase : MonoBehaviour
    {
        /// <summary>
        /// The setter is public so the container can assign it, and the getter is protected so only
        /// this class and subclasses read it; the other injected properties follow the same
        /// pattern.
        /// </summary>
        [IoC.Inject]
        public IGameObjectPoolManager GameObjectPoolManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public IoC.IContainer Container
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public IEffectFactory EffectFactory
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public IProfiles Profiles
        {
            protected get;
            set;
        }

        public Vector3 endEffectScale;

        private Transform transformTemp;

        public Transform Transform
        {
            // Reads the component's transform once and reuses the cached field afterwards.
            get { return transformTemp ?? (transformTemp = transform); }
        }

        private GameObject go;

        private IBulletType bulletType;
        /// <summary>
        /// Initialize creates the strategy class for each weapon BulletType by reflection; a
        /// BulletType missing from this map makes the lookup throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<BulletType, Type> bulletTypes = new Dictionary<BulletType, Type>
        {
            {BulletType.TargetParabolic, typeof (BulletTargetParabolic)},
            {BulletType.NonTargetDirect, typeof (BulletNonTargetDirect)},
            {BulletType.NonTargetParabolic, typeof (BulletNonTargetParabolic)},
            {BulletType.Instant, typeof (BulletInstant)},
            {BulletType.TargetDirect, typeof (BulletTargetDirect)},
            {BulletType.TargetDirectArea, typeof(BulletTargetDirectArea)},
            {BulletType.CatapultParabolic, typeof(CatapultParabolic)},
            {BulletType.OrbicThrow, typeof (BulletOrbicThrow)}
        };


        protected ITargetBase target;
        protected bool isActive;

        /// <summary>
        /// timeTotal comes from the strategy's OnStart, and timeElapsed grows by one fixed step per
        /// tick; their ratio is the progress given to OnUpdate.
        /// </summary>
        protected float timeTotal;
        protected float timeElapsed;

        public Action<ITargetBase> onTargetReached;

        public WeaponTemplate weapon;

        public float CustomAngle = 0f;

        public BaseVFX loop;

        public GameObject end;

        protected virtual void FixedUpdate()
        {
            if (!isActive)
            {
                return;
            }

            // The check runs before the increment, so the last update can pass 1: with timeTotal
            // 0.5 and steps of 0.02, exact arithmetic gives 26 updates, the last at 0.52/0.5 =
            // 1.04, and arrival comes on the next tick.
            if (timeElapsed <= timeTotal)
            {
                timeElapsed += Time.fixedDeltaTime;
                bulletType.OnUpdate(timeElapsed/timeTotal);
                return;
            }

            isActive = false;
            ManualTargetReached();
        }

        protected virtual void OnTargetReached()
        {
            if (loop != null)
                loop.Stop();

            Transform.LookAtTarget(Vector3.zero, CustomAngle);
            if (end != null)
            {
                BaseVFX bw = null;
                // Only these target-following strategies may attach the end effect to a live
                // target; every other case spawns it under the current planet at the bullet's
                // position.
                if (bulletType is BulletTargetDirect 
                    || bulletType is BulletInstant 
                    || bulletType is BulletTargetParabolic)
                {
                    // A target that is null, unavailable for attack or a TargetBase falls through
                    // to the planet-parented effect.
                    if (bulletType.GetTarget() != null &&
                        bulletType.GetTarget().IsUnvailableForAttack == false &&
                        !(bulletType.GetTarget() is TargetBase))
                    {
                        bw = EffectFactory.CreateEffectFromPool(end,
                            bulletType.GetTarget().GetEffectParentGameObject());
                        bw.transform.position = bulletType.GetTarget().GetEffectParentGameObject().transform.position;
                        if (bulletType.GetTarget() is IBattleController)
                        {
                            // Scales multiply per axis: endEffectScale (1, 1, 1) on a target
                            // parent scaled (2, 2, 1) gives (2, 2, 1).
                            Vector3 localScale = bulletType.GetTarget().GetEffectParentGameObject().transform.localScale;
                            bw.transform.localScale = new Vector3(endEffectScale.x*localScale.x, endEffectScale.y*localScale.y, endEffectScale.z*localScale.z);
                        }
                        else
                        {
                            bw.transform.localScale = endEffectScale;
                        }

                        bw.transform.rotation = bulletType.GetTarget().GetEffectParentGameObject().transform.rotation;
                    }
                    else
                    {
                        bw = EffectFactory.CreateEffectFromPool(end, Profiles.CurrentPlanet.GetGameObject());
                        bw.transform.position = transform.position;
                        bw.transform.localScale = endEffectScale;
                    }
                }
                else
                {
                    bw = EffectFactory.CreateEffectFromPool(end, Profiles.CurrentPlanet.GetGameObject());
                    bw.transform.position = transform.position;
                    bw.transform.localScale = endEffectScale;
                }

                if (bw != null)
                {
                    bw.Play();
                    // The end-throw effect also receives the target's side and level, set after
                    // Play has started it.
                    if (bw is OrbicEndThrowEffect)
                    {
                        (bw as OrbicEndThrowEffect).isEnemy = bulletType.GetTarget().IsEnemy;
                        (bw as OrbicEndThrowEffect).lvl = bulletType.GetTarget().Level();
                    }
                }
            }

            onTargetReached.TryCall(target);

            GameObjectPoolManager.Unspawn(gameObject);
        }

        /// <summary>
        /// Stops progress only, with no end effect, no callback and no return to the pool.
        /// </summary>
        public void ManualReturn()
        {
            isActive = false;
        }

        public void ManualTargetReached()
        {
            isActive = false;
            OnTargetReached();
        }

        /// <summary>
        /// Creates a fresh strategy on every call, but only if injection supplied Container;
        /// otherwise bulletType is left unchanged, so after a first call ShootAt ignores shots.
        /// </summary>
        public virtual void Initialize(WeaponTemplate weapon)
        {
            this.weapon = weapon;
            MonoInjection.Inject(this);
            if (Container != null)
            {
                bulletType = (IBulletType) Activator.CreateInstance(bulletTypes[weapon.BulletType]);
                Container.Inject(bulletType);
                bulletType.OnInitialize(this);
            }
        }

        public virtual void ShootAt(ITargetBase target, Vector3 startPosition, Action<ITargetBase> onTargetReached)
        {
            if (bulletType == null)
                return;

            this.target = target;
            this.onTargetReached = onTargetReached;
            // Keeps the bullet's own depth: a start of (3, 4, 9) with the bullet at z = -1 places
            // it at (3, 4, -1).
            startPosition.z = Transform.position.z;
            Transform.position = startPosition;
            isActive = true;

            timeTotal = bulletType.OnStart(target, startPosition);
            timeElapsed = 0f;

            if (loop != null)
                loop.Play();
        }

        /// <summary>
        /// After this clearing, ShootAt returns early until Initialize creates a new strategy.
        /// </summary>
        public void Dispose()
        {
            bulletType = null;
            onTargetReached = null;
            target = null;
            weapon = null;
        }

    }
}

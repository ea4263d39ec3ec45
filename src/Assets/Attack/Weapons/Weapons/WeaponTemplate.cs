/*
 * Fires pooled bullets at a target and, when a bullet reports impact, damages the hit target
 * alone, every target inside a splash radius, or one random target inside that radius. Base
 * damage, bullet type and attack range come from the weapon data and the battle controller at
 * construction, and per-target-type factors are parsed from a text list. ShootAt uses the injected
 * pool, attack manager, profiles and logger, so injection must be done before the first shot.
 * Bullets still in flight are tracked so that Dispose can hand them back.
 */
using System;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.units;
using System.Collections.Generic;
using ru.albevex.orbix.world.model;
using Albevex.Common;
using Assets.Attack.Weapons.Bullets.Base;
using Assets.Common.Extensions;
using IoC;

namespace Assets.Attack.Weapons.Weapons
{
    public class WeaponTemplate : IDisposable, IInitialize
    {
        private readonly UnityEngine.GameObject bulletPrefab;
        public readonly ru.albevex.orbix.external.models.WeaponData data;

        /// <summary>
        /// Bullets spawned by ShootAt that have not landed yet; each one removes itself in its
        /// impact callback.
        /// </summary>
        private readonly List<BulletBase> activeBullets = new List<BulletBase>();

        private IBattleController battleController;

        /// <summary>
        /// Per-target-type damage factors filled by SetDamageMultiplier; a type with no entry falls
        /// back to the battle controller's multipliers in GetMultiplier.
        /// </summary>
        protected Dictionary<TargetTypeEnum, float> weaponDamageMultiplier = new Dictionary<TargetTypeEnum, float>();

        private int maxCountTargetSplashDamage = -1;

        /// <summary>
        /// Scale the first spawned bullet object had when it came out of the pool; ShootAt applies
        /// it to every later spawned object before resizing it.
        /// </summary>
        private UnityEngine.Vector3? oldBulletScale;
        private UnityEngine.Vector3? oldEndEffectScale;

        /// <summary>
        /// Set by each ShootAt and read only when a bullet lands, so a bullet still in flight uses
        /// the values of the most recent ShootAt.
        /// </summary>
        private float damageScale;
        private float rangeScale;

        public WeaponTemplate(UnityEngine.GameObject bulletPrefab, ru.albevex.orbix.external.models.WeaponData data,
            ITargetProvider targetProvider, IBattleController battleController)
        {
            // With no battle controller the constructor stops here: data stays null, IsActive
            // stays false, Damage stays zero and no multipliers are parsed.
            if (battleController == null) return;

            TargetProvider = targetProvider;

            IsActive = true;
            // AttackDamage is rounded to the nearest whole number, so 12.6 becomes 13, even though
            // Damage itself is a float.
            Damage = UnityEngine.Mathf.RoundToInt(data.AttackDamage);
            // Enum.Parse throws if the bullet type name in the data matches no BulletType member.
            BulletType = (BulletType)Enum.Parse(typeof(BulletType), data.BulletType);

            this.bulletPrefab = bulletPrefab;

            AttackRange = battleController.GetAttackRange();
            // Parsed from the incoming data before it is copied, so later changes to the copy do
            // not change the multipliers.
            SetDamageMultiplier(data.TargetsMultiplier);

            // Это необходимо, если в оружие будут вноситься изменения.
            this.data = data.Copy();

            this.battleController = battleController;
        }

        /// <summary>
        /// Set by injection after construction; ShootAt and OnInject rely on this and the other
        /// injected services.
        /// </summary>
        [Inject]
        public IGameObjectPoolManager GamePoolManager { private get; set; }

        [Inject]
        public IAttackManager AttackManager { private get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        [Inject]
        public ITestLogger TestLogger { private get; set; }

        [Inject]
        public IGameDataManager GameDataManager { private get; set; }

        #region Параметры оружия

        /// <summary>
        /// Наносимый урон
        /// </summary>
        public float Damage { get; set; }

        /// <summary>
        /// Задержка между атаками
        /// </summary>
        public float AttackDelay { get; private set; }

        /// <summary>
        /// Радиус атаки
        /// </summary>
        public float AttackRange { get; set; }

        /// <summary>
        /// Возможность выстрела
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Тип выстрела
        /// </summary>
        public BulletType BulletType { get; set; }

        #endregion

        #region Цели выстрела

        public ITargetProvider TargetProvider { get; protected set; }

        protected IUserPlanet CurrentPlanet
        {
            get { return Profiles.CurrentPlanet; }
        }

        #endregion

        /// <summary>
        /// Parses comma-separated entries of the form name:scale, e.g. "Bait:0.5", into
        /// weaponDamageMultiplier. Empty entries such as one left by a trailing comma are skipped,
        /// only spaces are trimmed, and numbers use the invariant culture, so the decimal separator
        /// is a dot. An unknown type name, an entry without a colon, a bad number or a repeated
        /// type throws, and a null string throws on Split.
        /// </summary>
        protected void SetDamageMultiplier(string value)
        {
            var targetTypes = value.Split(',');

            foreach (var targetType in targetTypes)
            {
                if (string.IsNullOrEmpty(targetType))
                {
                    continue;
                }

                var s = targetType.Trim(' ');
                var data = s.Split(':');

                var targetEnum = (TargetTypeEnum)Enum.Parse(typeof(TargetTypeEnum), data[0]);
                var damageScale = float.Parse(data[1], System.Globalization.CultureInfo.InvariantCulture);

                weaponDamageMultiplier.Add(targetEnum, damageScale);
            }
        }

        /// <summary>
        /// A type listed in weaponDamageMultiplier gets its weapon factor times the battle
        /// controller's multiplier for that type; any other type gets the battle multiplier times
        /// the buff multiplier. E.g. factor 1.5 with battle 2 gives 3, while an unlisted type with
        /// battle 2 and buff 1.2 gives 2.4.
        /// </summary>
        private float GetMultiplier(TargetTypeEnum e)
        {
            float tmp;
            float totalDamageMul = battleController.GetDamageMultiplier(e);

            if (weaponDamageMultiplier.TryGetValue(e, out tmp))
            {
                return (tmp * totalDamageMul);
            }

            return (totalDamageMul * battleController.GetBuffDamageMultiplier());
        }

        private void SetDamage(ITargetBase target)
        {
            // Full damage including the shot's damageScale: Damage 100, multiplier 1.5 and
            // damageScale 2 give 300. The int cast truncates, so 299.9 deals 299.
            float damage = this.Damage * GetMultiplier(target.TargetType) * damageScale;

            // A target that can no longer be attacked takes nothing, although the damage is
            // already computed.
            if (target.IsUnvailableForAttack)
            {
                return;
            }

            target.SetDamage((int)damage);
            TestLogger.AddLog("SetDamage", damage.ToString());
        }

        private void SetDamageToTargets(ITargetBase target, UnityEngine.Vector2 position)
        {
            // A radius of zero or less means no splash at all, and only the hit target is damaged.
            if (data.SplashRadius <= 0)
            {
                SetDamage(target);
            }
            else
            {
                // Type 0 and every other value, including 2, damage all targets in the radius;
                // type 1 damages one random target inside it.
                switch (data.SplashType)
                {
                    case 0:
                        {
                            SetDamageSplash(position);
                        } break;
                    case 1:
                        {
                            TestLogger.AddLog("SetDamageToTargets 1 ", position.ToString());
                            SetOneTargetDamageFromSplash(position);
                        } break;
                    default :
                        {
                            TestLogger.AddLog("SetDamageToTargets 2 ", position.ToString());
                            SetDamageSplash(position);
                        }break;                        
                }
            }
        }

        /// <summary>
        /// Collects each filtered target whose vulnerability centre lies within the splash radius
        /// enlarged by that target's own vulnerability radius, then deals full damage to those
        /// within half that distance and half damage to the rest.
        /// </summary>
        private void SetDamageSplash(UnityEngine.Vector2 position)
        {
            var targets = TargetProvider.GetFilterTargets();
            var targetInRadius = new List<ITargetBase>();

            int contTargets = 0;
            foreach (var targetBase in targets)
            {
                // The radius is scaled by the planet's ground sector arc length and the shot's
                // rangeScale: SplashRadius 2, arc length 0.5, rangeScale 1 and vulnerability
                // radius 0.3 give 1.3, so a target 0.6 away takes full damage and one 1.0 away
                // takes half.
                var radiusSplash = data.SplashRadius * CurrentPlanet.GetSectorArcLengthAtGround() * rangeScale + targetBase.VulnerabilityRadius;
                if (UnityEngine.Vector2.Distance(targetBase.VulnerabilityCenter, position) <= radiusSplash)
                {
                    contTargets++;
                    targetInRadius.Add(targetBase);
                }
            }

            foreach (var targetBase in targetInRadius)
            {
                var radiusSplash = data.SplashRadius * CurrentPlanet.GetSectorArcLengthAtGround() * rangeScale + targetBase.VulnerabilityRadius;
                if (UnityEngine.Vector2.Distance(targetBase.VulnerabilityCenter, position) <= radiusSplash/2)
                {
                    SetDamage(targetBase);                    
                }
                else
                {
                    // Half damage goes through the overload that divides by its number argument.
                    SetDamage(targetBase,2);
                }
            }
        }

        /// <summary>
        /// Uses the same radius test as SetDamageSplash, but only one target from the list, picked
        /// by index through AttackManager.AttackRandom, takes full damage; when no target is in
        /// range nothing is damaged.
        /// </summary>
        private void SetOneTargetDamageFromSplash(UnityEngine.Vector2 position)
        {
            var targets = TargetProvider.GetFilterTargets();
            var targetInRadius = new List<ITargetBase>();

            foreach (var targetBase in targets)
            {
                var radiusSplash = data.SplashRadius * CurrentPlanet.GetSectorArcLengthAtGround() * rangeScale + targetBase.VulnerabilityRadius;
                if (UnityEngine.Vector2.Distance(targetBase.VulnerabilityCenter, position) <= radiusSplash)
                {
                    targetInRadius.Add(targetBase);                    
                }
            }

            if (targetInRadius != null && targetInRadius.Count > 0)
            {
                var countTarget = AttackManager.AttackRandom.Range(0, targetInRadius.Count);
                var target = targetInRadius[countTarget];
                SetDamage(target);
            }
        }

        /// <summary>
        /// Divides the multiplied damage by number and truncates it; the shot's damageScale is not
        /// part of this formula. Damage 100, multiplier 1 and number 2 give 50.
        /// </summary>
        private void SetDamage(ITargetBase target, int number)
        {
            float damage = this.Damage * GetMultiplier(target.TargetType) / number;

            if (target.IsUnvailableForAttack)
            {
                return;
            }
            TestLogger.AddLog("SetDamage 3 ", damage.ToString());
            target.SetDamage((int)damage);
        }

        /// <summary>
        /// Начало выстрела
        /// </summary>
        /// <param name="target"></param>
        /// <param name="startPosition"></param>
        /// <param name="bulletScale"></param>
        /// <param name="damageScale"></param>
        /// <param name="rangeScale"></param>
        /// <param name="onTargetReached"></param>
        public void ShootAt(ITargetBase target, UnityEngine.Vector3 startPosition, float bulletScale = 1, float damageScale = 1, float rangeScale = 1, Action onTargetReached = null)
        {
            if (data != null)
            {
                TestLogger.AddLog("ShootAt weapon id", data.TypeID.ToString());
            }
            TestLogger.AddLog("ShootAt target", target.GraphicPosition.ToString());
            TestLogger.AddLog("ShootAt startPosition", ((UnityEngine.Vector2)startPosition).ToString());

            this.damageScale = damageScale;
            this.rangeScale = rangeScale;

            // The spawned object first gets the remembered scale, then is resized to the prefab's
            // scale times bulletScale, so a prefab scale of 1 and bulletScale 1.5 give 1.5 on each
            // axis.
            UnityEngine.GameObject bulletObject = GamePoolManager.Spawn(bulletPrefab);
            if (oldBulletScale != null)
            {
                bulletObject.transform.localScale = oldBulletScale.Value;
            }
            oldBulletScale = bulletObject.transform.localScale;
            bulletObject.transform.localScale = bulletPrefab.transform.localScale * bulletScale;

            BulletBase bullet = bulletObject.GetComponent<BulletBase>();
            bullet.endEffectScale = bulletPrefab.transform.localScale * bulletScale;
            // The bullet is given this weapon before it is launched.
            bullet.Initialize(this);
            bullet.ShootAt(target, startPosition, t =>
            {
                onTargetReached.TryCall();
                // Splash type 2 centres the blast on the target's vulnerability centre while that
                // target can still be attacked; otherwise the blast is centred where the bullet
                // object is at impact.
                if (data.SplashType == 2 && !t.IsUnvailableForAttack)
                {
                    SetDamageToTargets(t, t.VulnerabilityCenter);
                }
                else
                {
                    SetDamageToTargets(t, bullet.Transform.position);
                }
                // The landed bullet stops being tracked, so Dispose no longer hands it back.
                activeBullets.Remove(bullet);
            });

            activeBullets.Add(bullet);
            // The weapon is marked unable to shoot after every shot, and nothing in this class
            // sets IsActive back to true.
            IsActive = false;
        }

        /// <summary>
        /// Hands each bullet still in flight back through ManualReturn.
        /// </summary>
        public void Dispose()
        {
            foreach (BulletBase bullet in activeBullets)
            {
                bullet.ManualReturn();
            }
        }

        /// <summary>
        /// Runs after injection and logs the weapon type id when weapon data exists.
        /// </summary>
        public void OnInject()
        {
            if (data != null)
            {
                TestLogger.AddLog("WeaponTemplate weapon id", data.TypeID.ToString());
            }
        }
    }
}

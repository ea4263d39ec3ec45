/*
 * Drops a meteor from a point above the surface under the spell onto that point, then explodes
 * with damage that falls off with distance. Start injects dependencies, turns the object outward
 * and places it at the start point. FixedUpdate moves it in a straight line over fallDuration and
 * calls StartExplosion once it lands. StartExplosion applies damage, swaps the fireball for the
 * explosion, scorch and smoke effects, shakes the camera and destroys the object after
 * explosionDuration.
 */
using UnityEngine;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using System;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;

namespace ru.albevex.orbix.attack
{
    public class MeteorSpell : SpellBase
    {
        public GameObject fireball;
        public GameObject explosion;
        public GameObject scorching;
        public GameObject smoke;

        public bool friendlyFire;
        public float range = 50;
        public float damage = 10;
        public float heightAwayFromSurface;
        public float fallDuration = 0.5f;
        public float explosionDuration = 0.5f;

        private Vector3 direction;
        private float elapsed;
        private Vector3 startPoint;
        private Vector3 pointOnPlanetSurface;
        private List<ITargetBase> affectedTargets;

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        public List<ParticleSystem> particleSystems;

        protected ICooldownItem explosionWaitCooldownItem;

        protected virtual void Start()
        {
            MonoInjection.Inject(this);
            StartMeteor();
        }

        protected virtual void OnDestroy()
        {
            CooldownManager.RemoveCooldown(explosionWaitCooldownItem);
        }

        private Action _doDamage;

        void StartMeteor()
        {
            // Turns the object around z by the signed angle between its up vector and the outward
            // direction from the planet center.
            transform.Rotate(0, 0, ((Vector2)transform.up).SignedAngle(transform.position - (Vector3)Profiles.CurrentPlanet.GetCenter()));

            _doDamage = DoDamage;
            range = spellData.Range;
            damage = spellData.Float2;
            // Any non-zero Float3 turns friendly fire on.
            friendlyFire = !Mathf.Approximately(spellData.Float3, 0);

            // стартуем с текущей позиции
            Vector3 pos = transform.position;

            // находим поверхность
            var sphereSize = Settings.SECTOR_RADIUS + 100;
            affectedTargets = new List<ITargetBase>();

            var island = Profiles.CurrentPlanet.GetIslandByWorldPosition(transform.position);
            // Over an island, the surface lies on the island radius instead of the sector radius.
            if (island != null)
            {
                sphereSize = Settings.ISLAND_RADIUS + 30;
            }

            // направление
            var direction = pos - (Vector3)Profiles.CurrentPlanet.GetCenter();
            direction.z = 0;
            direction.Normalize();
            this.direction = direction;

            // точка на поверхности планеты
            pointOnPlanetSurface = direction * sphereSize;
            startPoint = direction * (sphereSize + heightAwayFromSurface);

            // проставляем стартовую позицию
            transform.position = startPoint;

            SoundManager.PlayOnce(SoundTrigger.Spell_1);
            isStartMeteor = true;
        }

        private bool isStartMeteor = false;

        private void FixedUpdate()
        {
            // Does nothing until StartMeteor has placed the meteor.
            if (!isStartMeteor)
            {
                return;
            }
            // Returning once elapsed reaches fallDuration makes StartExplosion run only once.
            if (elapsed >= fallDuration)
            {
                return;
            }

            elapsed = elapsed + Time.fixedDeltaTime;
            // With fallDuration 0.5 and a 0.02 s step, progress reaches 1 after about 25 steps.
            var progress = Mathf.Clamp01(elapsed / fallDuration);

            transform.position = Vector3.Lerp(startPoint, pointOnPlanetSurface, progress);
            if (progress >= 1)
            {
                StartExplosion();
            }
        }

        void StartExplosion()
        {
            SoundManager.PlayOnce(SoundTrigger.Spell_1_End);
            _doDamage();
            explosion.SetActive(true);
            fireball.SetActive(false);
            scorching.SetActive(true);
            smoke.SetActive(true);
            // Reparented to the planet so they are not destroyed along with this object.
            scorching.transform.parent = Profiles.CurrentPlanet.GetTransform();
            smoke.transform.parent = Profiles.CurrentPlanet.GetTransform();

            FadeOutScorching();

            GameCamera.Instance.Shake(0.33f, 75, direction);

            explosionWaitCooldownItem = CooldownManager.AddCooldown(explosionDuration, null, () => Destroy(gameObject));
        }

        private void FadeOutScorching()
        {
            // Starts a 5-second alpha tween, and a separate 5-second cooldown then destroys the
            // scorch independently of the meteor.
            TweenAlpha.Begin(scorching, 5, 0, 0);
            CooldownManager.AddCooldown(5, null, () => Destroy(scorching));
        }

        void DoDamage()
        {
            // Distances are measured from the surface point, which is where the meteor stands once
            // its fall completes.
            var boom = (Vector2)pointOnPlanetSurface;
            var data1 = TargetManager.GetBuildings(transform.position, range, !isEnemy);
            // Units, buildings and islands of the other side within range are gathered, and null
            // building or island results are skipped.
            var data2 = TargetManager.GetUnits(transform.position, range, true, !isEnemy);
            affectedTargets.AddRange(data2);
            if (data1 != null)
            {
                affectedTargets.AddRange(data1);
            }

            var data4 = TargetManager.GetIslands(transform.position, range, !isEnemy);
            if (data4 != null)
            {
                affectedTargets.AddRange(data4);
            }

            foreach (var target in affectedTargets)
            {
                if (!target.IsUnvailableForAttack)
                {
                    var pos = target.VulnerabilityCenter;
                    var distance = Vector2.Distance(boom, pos);
                    // Lerp clamps its factor to [0, 1], so targets within range × arc length take
                    // full damage and farther ones take less. Example: range 2 and arc length 50
                    // give 100, so a target at 50 takes the full 10 and one at 200 takes 5. A
                    // distance of 0 gives an infinite factor, which is clamped to full damage.
                    var newDamage = Mathf.Lerp(0, damage, range * Profiles.CurrentPlanet.GetSectorArcLengthAtGround() / distance);
                    target.SetDamage((int)newDamage);
                }
            }
        }
    }
}

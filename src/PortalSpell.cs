/*
 * Opens a portal over the nearest sector or island surface and registers it with SpawnUnitManager
 * for its side for spellData.Float2 seconds. Start positions the portal through FindTarget and
 * schedules two cooldowns. Particle emission stops at 80% of that time, and then OnEnd unregisters
 * the portal and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world;

    public class PortalSpell : SpellBase
    {

        [Inject]
        public ISpawnUnitManager SpawnUnitManager{ protected get; set; }

        protected ICooldownItem waitCooldownItem;
        protected ICooldownItem particlesCooldownItem;

        public List<ParticleSystem> particles;

        void Awake()
        {
            MonoInjection.Inject(this);
        }
        void OnDestroy()
        {
			CooldownManager.RemoveCooldown(waitCooldownItem);
			CooldownManager.RemoveCooldown(particlesCooldownItem);
        }

        void Start()
        {
            MonoInjection.Inject(this);
            SoundManager.PlayOnce(SoundTrigger.portal);
            // находим позицию появления
            Vector3 pos = FindTarget();

            this.transform.position = pos;

			// OnDestroy cancels this cooldown and the particle cooldown below.
			waitCooldownItem = CooldownManager.AddCooldown(spellData.Float2, null, OnEnd);
			// With Float2 = 10, emission stops at 8 s and the portal closes at 10 s.
			particlesCooldownItem = CooldownManager.AddCooldown(spellData.Float2 * 0.8f, null, OnEndParticles);

            SpawnUnitManager.RegisterPortal(transform, isEnemy);
        }

        /// <summary>
        /// Surface point below the portal, set by FindTarget.
        /// </summary>
        public Vector3 SpawnPos;

        Vector3 FindTarget()
        {
            var island = Profiles.CurrentPlanet.GetIslandByWorldPosition(transform.position);
            var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);

            // Ties go to the sector, as does the case with no island at all.
            if (island == null || Vector3.Distance(transform.position, island.transform.position) >= Vector3.Distance(transform.position, sector.transform.position))
            {
                // Both points lie along the normalized world position of the chosen sector or
                // island. The spawn point sits at the surface radius, and the portal sits 60 units
                // above it, or 40 units for islands.
                SpawnPos = sector.transform.position.normalized * Profiles.CurrentPlanet.GetSectorsRadius();
                return sector.transform.position.normalized * (Profiles.CurrentPlanet.GetSectorsRadius() + 60);
            }
            else
            {
                SpawnPos = island.transform.position.normalized * Profiles.CurrentPlanet.GetIslandsRadius();
                return island.transform.position.normalized * (Profiles.CurrentPlanet.GetIslandsRadius() + 40);
            }
        }

        void OnEndParticles()
        {
            foreach (var x in particles)
            {
                x.enableEmission = false;
            }
        }

        void OnEnd()
        {
            // Unregisters with the same transform and side used in Start before the object is
            // destroyed.
            SpawnUnitManager.UnRegisterPortal(transform, isEnemy);
            Destroy(this.gameObject);
        }
    }

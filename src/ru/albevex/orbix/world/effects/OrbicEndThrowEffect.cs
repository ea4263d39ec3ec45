/*
 * Landing effect of a thrown unit. Play turns the object to the planet's angle at its position,
 * resets the sprite, plays the dust animation and schedules Stop after one second through the
 * cooldown manager. Stop spawns ground unit 0 with this effect's enemy flag and level at the
 * matching planet point. It then registers that unit with the target manager, gives it the
 * BigBossThrowBuff and runs the base stop.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{

	public class OrbicEndThrowEffect : BaseVFX
	{
		public bool isEnemy;
		public int lvl;

		public SpriteRenderer spriteRenderer;

		public Sprite startSprite;

		public Animator animatorDust;

        [IoC.Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        [IoC.Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [IoC.Inject]
        public IProfiles Profiles { protected get; set; }

        [IoC.Inject]
        public IAttackManager AttackManager { protected get; set; }

        [IoC.Inject]
        public ITargetManager TargetManager { protected get; set; }

		public override void Play()
		{
            float angle = Profiles.CurrentPlanet.GetAngleByCoords(transform.position);
            transform.localRotation = Quaternion.Euler(transform.localRotation.x, transform.localRotation.y, angle);

			spriteRenderer.sprite = startSprite;

			animatorDust.gameObject.SetActive(true);

			animatorDust.Play("dust");

            CooldownManager.AddCooldown(1f, null, Stop, 0, 1);
        }

		public override void Stop()
		{
		    // The angle and island flag are read from the user planet, while the point is taken on
		    // the current planet.
		    Vector2 spawnPoint = Profiles.CurrentPlanet.GetPointByAngle(Profiles.UserPlanet.GetAngleByCoords(transform.position), Profiles.UserPlanet.IsPositionOnIsland(transform.position), 0.0f);

            IUnitController unitController = SpawnUnitManager.SpawnUnitOnGround(0, spawnPoint, isEnemy, lvl, true);
            TargetManager.AddUnit(unitController);
            unitController.AddBuff<BigBossThrowBuff>();

            base.Stop();
		}

	}
}

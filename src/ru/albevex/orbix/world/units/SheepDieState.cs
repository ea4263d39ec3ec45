/*
 * Death state that first fires the weapon set by SetWeapon at the unit's center, from its graphic
 * position, and plays the sheep explosion sound. It then runs the base die behavior, so SetWeapon
 * must be called before Start.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using Assets.Attack.Weapons.Weapons;
using IoC;
namespace ru.albevex.orbix.world.units
{
	public class SheepDieState : DieState
	{
		public SheepDieState() : base() { }

        [Inject]
        public ISoundManager SoundManager { protected get; set; }

		protected WeaponTemplate weapon;

		public void SetWeapon(WeaponTemplate weapon)
		{
			this.weapon = weapon;
		}

        public override void Start()
        {
            Shoot();
            base.Start();
        }
        private void Shoot()
        {
	        TargetBase targetBase = new TargetBase(controller.View.center.transform.position);
	        weapon.ShootAt(targetBase, controller.GetTargetBase().GraphicPosition, 1, 1);
            SoundManager.PlayOnce(SoundTrigger.explode_sheep_death);
        }
	}
}

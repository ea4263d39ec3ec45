/*
 * Holds a unit frozen for controller.CooldownFreeze seconds. Start schedules Stop through the
 * cooldown manager, turns off the controller's tweener and takes a visual effect from the pool.
 * Controllers that are not defense buildings get an electro effect; defense buildings get a fog
 * effect above them. Update does nothing, so the state ends only when the cooldown fires.
 * ForceStop returns the effects to the pool, turns the tweener back on and removes the cooldown.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class FreezeState : BaseUnitState, IFreezeState
	{
		#region Depends

		[IoC.Inject]
		public ICooldownManager CooldownManager { protected get; set; }

		[IoC.Inject]
		public IEffectFactory EffectFactory { protected get; set; }
		[IoC.Inject]
		public IGameObjectPoolManager GameObjectPoolManager { protected get; set; }

		#endregion

		/// <summary>
		/// Сooldown заморозки юнита
		/// </summary>
		private ICooldownItem cooldownItem;

		/// <summary>
		/// Эффект заморозки юнита
		/// </summary>
		private effects.ElectroUnitEffect electroEffect;
		private FogEffect fogEffect;

		#region Constructor

		public FreezeState() { }

		#endregion

		public override void Start()
		{
			cooldownItem = CooldownManager.AddCooldown(controller.CooldownFreeze, null, Stop, 0f, Time.fixedDeltaTime); 

			controller.EnableTweener(false);

			if (controller as IDefenseBuildingController == null)
			{
				// The electro effect is created under the current planet's object, and its first
				// particle system is handed to the view to configure.
				electroEffect = EffectFactory.CreateEffectFromPool<effects.ElectroUnitEffect>(Profiles.CurrentPlanet.GetGameObject());
				controller.View.ConfigurateElectroEffect(electroEffect.particles[0]);
			}
			else
			{
				fogEffect = EffectFactory.CreateEffectFromPool<FogEffect>(controller.View.gameObject);
			    // The fog sits 200 units along the view's up direction, and it receives the freeze
			    // duration so its playback matches the length of the freeze.
			    fogEffect.transform.position = new Vector3(controller.View.transform.position.x, controller.View.transform.position.y, controller.View.transform.position.z) + controller.View.transform.up * 200;
				fogEffect.Init(controller.CooldownFreeze);
				fogEffect.Play();
			}
		}

		public override void Update()
		{
			
		}

        public override void ForceStop()
        {
			if (electroEffect != null)
				GameObjectPoolManager.Unspawn(electroEffect.gameObject);
			if (fogEffect != null)
				GameObjectPoolManager.Unspawn(fogEffect.gameObject);

			controller.EnableTweener(true);


			if (cooldownItem != null)
				CooldownManager.RemoveCooldown(cooldownItem);
		}
	}
}

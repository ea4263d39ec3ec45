/*
 * Pulls a target toward the attacker with a tesla-style bullet. Start takes the controller's
 * current target and begins the attack. The animation hook puts the target into magnet movement
 * and attaches a TeslaBullet to the target's root object. It drives the bullet toward a point at
 * the attacker's angle while a chain line links the two. Update advances the bullet by elapsed
 * over total time each fixed tick and keeps the target's body turned to its angle. OnTargetReached
 * tears all this down and schedules OnStop after the attack-speed delay. ForceStop only tears down
 * when the attacker is dying or the battle has ended.
 */
using System;
using UnityEngine;
using IoC;
using Assets.Common.Extensions;
using Assets.Attack.Weapons.Weapons;
using Assets.Attack.Weapons.Bullets;
using Assets.Attack.Weapons.Bullets.Base;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
namespace ru.albevex.orbix.world.units
{
	public class MagnetAttackState : BaseUnitAttackState
	{
		public MagnetAttackState() : base() { }

		[Inject]
		public ru.albevex.orbix.world.model.IEffectFactory EffectFactory { private get; set; }

		[Inject]
		public IoC.IContainer Container { private get; set; }
	
		private IBulletType bullet;
		private float timeTotal=3;
		private float timeElapsed = 0;
		private TeslaBullet bulletBase;
		private ChainLineEffect line;

		public override void Start()
		{
			target = controller.CurrentTarget;
	        StartAttack();
		}


		protected override void StartAttackAnim()
        {
	        IUnitController targetController = target as IUnitController;
	        // Targets not on the ground take the direct path; grounded targets take the parabolic
	        // one.
	        if(!target.IsOnGround) 
	        {
		        bullet = new BulletDirectTeslaTower();
	        }
	        else 
	        {
		        bullet = new BulletParabolicTeslaTower();
	        }
	        targetController.StartMagnetMoving();
			bulletBase = targetController.GetRootGameObject().AddComponent<TeslaBullet>();			
			Container.Inject(bulletBase);
			Container.Inject(bullet);
			bulletBase.weapon = weapon;
			bullet.OnInitialize(bulletBase);

			bulletBase.onTargetReached += OnTargetReached;
	        // The destination is at the attacker's angle, on the island layer when the attacker's
	        // layer is Island; the third argument is 350 for air unit targets and 0 otherwise.
	        TargetBase targetBase = new TargetBase(Profiles.CurrentPlanet.GetPointByAngle(Profiles.CurrentPlanet.GetAngleByCoords(controller.GetPosition()), controller.GetTargetBase().GetLayer()==SectorLayerType.Island,(targetController is IAirUnitController)?350f:0f), target);
			Container.Inject(targetBase);
			// OnStart returns the total travel time, which Update uses to turn elapsed time into
			// 0..1 progress.
			timeTotal = bullet.OnStart(targetBase,target.GraphicPosition);
			timeElapsed = 0;
				
			line = EffectFactory.CreateEffectFromPool<ChainLineEffect>(controller.GetRootGameObject());
			line.transformSource = controller.View.bulletOut.transform;
		    line.transformTarget = targetController.View.baseGameObject.transform;
			line.Play();
        }
	
		private void OnTargetReached(ITargetBase targetBase)
        {
			line.Stop();
			// Unsubscribing before destroying the component keeps the handler from firing on a
			// destroyed bullet.
			bulletBase.onTargetReached -= OnTargetReached;
            UnityEngine.Object.Destroy(bulletBase);
			bullet = null;
			// Magnet movement is released only when both target and attacker are still attackable.
			if (target.IsUnvailableForAttack == false && controller.GetTargetBase().IsUnvailableForAttack == false)
			{
				var targetController = target as IUnitController;
				targetController.StopMagnetMoving();
			}
			// The target is kept when the attacker is dying or the battle has ended, so ForceStop
			// can still reinitialize it after this call.
			if (controller.GetTargetBase().IsDying == false && AttackManager.IsBattleEnd == false)
			{
				target = null;
			}
			
            // OnStop fires after one attack-speed delay, and is skipped if the attacker is dying
            // by then.
            CooldownManager.AddCooldown(controller.GetAttackSpeed(),null,()=>{if (controller.GetTargetBase().IsDying == false)OnStop.TryCall();});
        }

        public override void ForceStop()
        {
			// Evaluates as (controller present and dying) or battle ended.
			if(controller!=null && controller.GetTargetBase().IsDying || AttackManager.IsBattleEnd)
			{
				if(target != null)
				{
					OnTargetReached(target);
					var targetController = target as IUnitController;
					if(targetController != null)
					{
						targetController.Reinitialize();
						target = null;
					}
				}
			}
        }

		public override void Update()
		{
			// A null target means no pull is in progress.
			if (target == null)
			{
				return;
			}
			else if (target.IsUnvailableForAttack == true || controller.GetTargetBase().IsUnvailableForAttack == true)
			{
				OnTargetReached(target);
				return;
			}
			// After OnTargetReached the bullet is null, so later calls do nothing until a new
			// attack starts.
			if (bullet != null && controller.GetTargetBase().IsUnvailableForAttack == false)
			{
				// A total of 3 s at a fixedDeltaTime of 0.02 s runs about 150 ticks, and teardown
				// happens on the tick after elapsed time passes the total.
				if (timeElapsed <= timeTotal)
				{
					timeElapsed += Time.fixedDeltaTime;
					bullet.OnUpdate(timeElapsed / timeTotal);
					var targetController = target as IUnitController;
					if(targetController != null)
					{
						targetController.View.bodyGameObject.transform.localRotation = Quaternion.Euler(0f, 0f, UserPlanet.GetAngleByCoords(target.GraphicPosition));
					}
				}
				else
				{
					OnTargetReached(target);
				}
			}
		}

		protected override float GetRandomDurationStartAttack()
		{
			return 0f;
		}
	}
}

/*
 * Handles a unit's death in one of two ways. Units that do not fall just play the dying animation.
 * Falling units first drop in a straight line over a computed number of ticks, either tilting with
 * a tween or playing the first two clips of a falling animation set. Only when the drop ends do
 * they leave the target list and play the final clip, whose end calls Stop. ForceStop destroys the
 * root object, raises OnStop unless the battle is over and drops the animation subscriptions.
 */
using System;
using Assets.Attack.Weapons.Weapons;
using Assets.Common.Extensions;
using IoC;
using JetBrains.Annotations;
using Albevex.Common;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class DieState : BaseUnitState, IDieState
	{
		#region Inject

		[Inject]
		public IHintsController HintsController { protected get; set; }
		[Inject]
		public IGameObjectPoolManager GameObjectPoolManager { protected get; set; }
		[Inject]
		public IGamePrefabManager GamePrefabManager { protected get; set; }
		[Inject]
		public IAttackManager AttackManager { protected get; set; }
		[Inject]
		public ITargetManager TargetManager { protected get; set; }
		[Inject]
		public IContainer Container { protected get; set; }
		[Inject]
		public IGameDataManager GameDataManager { protected get; set; }
		[Inject]
		public ITestLogger TestLogger { private get; set; }

		#endregion

		protected int fixedUpdateCount;
		protected const string DieAnimationKey = "dying";
		protected Vector3 step;

		#region IState implementation
		private TweenRotation tween;
		private Vector3 startRotation;
		private string[] falingDeathAnimClips;
		private bool isTweening = true;

		public override void Start()
		{
			// An already destroyed controller skips all animation and goes straight to cleanup.
			if (controller.IsDestroyed)
			{
				ForceStop();
			}
			else
			{
				if (unitController.IsFalingDeath())
				{
					HintsController.DestroyInformer(controller.View.baseGameObject);

					unitController.IsDying = true;

					bool isSector = UserPlanet.IsAbsentIslandUnderTheUnit(controller.GetPosition());
					// The landing point is on the island surface if one is under the unit, and on
					// the sector surface otherwise. It also uses the sector surface when that
					// point lies beyond the unit's own absolute y.
					Vector2 endS = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), !isSector);

					if (Mathf.Abs(endS.y) > Mathf.Abs(controller.GetTargetBase().GraphicPosition.y))
                    {
						endS = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), false);
                    }

                    // Stops short of the surface by the unit's extra fall height, by moving the
                    // end point back toward the unit.
                    var shift = (controller.GetPosition() - (Vector3) endS).normalized * unitController.GetFalingDeathHeightAdd();
                    endS += (Vector2)shift;

					float fallingSpeed = unitController.GetFalingDeathSpeed();

					fixedUpdateCount = Mathf.RoundToInt(Vector2.Distance(endS, controller.GetPosition()) / fallingSpeed);
					step = new Vector3((endS.x - controller.GetPosition().x) / fixedUpdateCount, (endS.y - controller.GetPosition().y) / fixedUpdateCount);

					// Long falls, longer than half the gap between spawn height and sector radius,
					// switch to clip animation when the unit has clips. In that case the child
					// UITweener is disabled.
					if (Vector2.Distance(endS, controller.GetPosition()) > (Settings.UNIT_SPAWN_HEIGHT - Settings.SECTOR_RADIUS) / 2)
					{
                        falingDeathAnimClips = unitController.GetFalingDeathAnimClips();
                        if (falingDeathAnimClips != null)
                        {
                            isTweening = false;
                            var comp = ((Component)unitController.View).GetComponentInChildren<UITweener>();
                            if( comp != null)
                                comp.enabled = false;
                        }
					}
					
                    if (isTweening)
                    {                        
						if (unitController.IsRotateInFalingDeath())
						{
							startRotation = controller.View.baseGameObject.transform.localRotation.eulerAngles;
							tween = TweenRotation.Begin(controller.View.baseGameObject, 1f, Quaternion.identity);

							// Mathf.Sign turns the random value into -1 or +1 (zero gives +1),
							// which chooses the side the unit tips to.
							tween.to = new Vector3(startRotation.x, startRotation.y, startRotation.z - Mathf.Sign(AttackManager.AttackRandom.Range(-1, 1)) * unitController.GetAngleInRotateFalingDeath());
							tween.from = new Vector3(startRotation.x, startRotation.y, startRotation.z);

							tween.style = UITweener.Style.Once;
							tween.Play();
						}
                    }
                    else
                    {
                        // Indexes 0 and 1 play during the fall, and index 2 plays on landing.
                        animatorHelper.PlayChainAmins(new[] { falingDeathAnimClips[0], falingDeathAnimClips[1] });
                    }
                }
				else
				{
					StartDaiAnimation();
				}
			}
		}

		public override void Update()
		{
			if (unitController.IsFalingDeath())
			{
				if (fixedUpdateCount > 0)
				{
					controller.GetRootGameObject().transform.localPosition += step;
				}
				// Reached once, because the counter is decremented below zero afterwards and later
				// ticks do nothing.
				if (fixedUpdateCount == 0)
				{
                    if (isTweening)
                    {                        
						if (unitController.IsRotateInFalingDeath())
						{
							if (tween != null)
							{
								tween.enabled = false;	// На случай, если тогл уже прошёл, но IsTweening вернул бы true
								UnityEngine.Object.Destroy(tween);
							}
							// Restores the pre-fall rotation before the dying animation starts.
							controller.View.baseGameObject.transform.localRotation = Quaternion.Euler(startRotation);
						}
                        
						StartDaiAnimation();                        
                    }
                    else
                    {
                        PlayLastAnimClip();
                    }
                }
				fixedUpdateCount--;
			}
		}

		public override void ForceStop()
		{
		    if (Settings.IS_EDIT_MODE)
		    {
		        TestLogger.AddLog("EDIT_MODE", "DieState ForceStop");
		    }

			if (!controller.IsDestroyed)
			{
				UnityEngine.Object.Destroy(controller.GetRootGameObject());
			}

			if (!AttackManager.IsBattleEnd)
				OnStop.TryCall();

			// Releases both possible end-of-animation subscriptions, since either path may have
			// been taken.
			animatorHelper.UnSubscribeEndAnim(DieAnimationKey);

            if (falingDeathAnimClips != null)
            {
                animatorHelper.UnSubscribeEndAnim(falingDeathAnimClips[2]);
            }
		}

		private void StartDaiAnimation()
		{
			unitController.IsDying = true;

			// The unit leaves the target list only when the death animation starts, not when the
			// fall begins.
			TargetManager.DestroyUnit(controller.GetTargetBase(), !controller.GetTargetBase().IsEnemy);

			HintsController.DestroyInformer(controller.View.baseGameObject);
			animatorHelper.PlayAnimation(DieAnimationKey, Stop); 
		}

        private void PlayLastAnimClip()
        {
            unitController.IsDying = true;

            TargetManager.DestroyUnit(controller.GetTargetBase(), !controller.GetTargetBase().IsEnemy);

            HintsController.DestroyInformer(controller.View.baseGameObject);
            animatorHelper.PlayAnimation(falingDeathAnimClips[2], Stop);
        }
        #endregion

	}
}

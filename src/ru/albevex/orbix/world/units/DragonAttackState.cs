/*
 * Attack state for a dragon. Each shot is fired from the view's bullet outlet, and when the
 * projectile arrives a spell is created at the target's position. Falling targets and air units
 * still receive the projectile, but no spell.
 */
using System;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using UnityEngine;
using IoC;

namespace ru.albevex.orbix.world.units
{
    public class DragonAttackState : BaseUnitAttackState
    {
		[Inject]
        public IGameDataManager GameDataManager { get; set; }

		[Inject]
        public IGamePrefabManager GamePrefabManager { get; set; }

        protected override void Shoot()
        {
			// Without a view there is no outlet to fire from, so the state stops itself.
			if (controller == null || controller.View == null)
			{
				Debug.LogWarning("Shoot controller.View == null type ="+controller.GetType());
				ForceStop();
				return;
			}

            try
            {
                controller.ChooseDirection(controller.CurrentTarget.GraphicPosition);
                weapon.ShootAt(target, controller.View.bulletOut.transform.position, 1, 1, 1, OnTargetReached);
            }
            catch (Exception e)
            {
                Debug.LogError(controller);
                Debug.LogError(controller.View);
                Debug.LogError(controller.View.bulletOut);
                Debug.LogError(controller.View.bulletOut.transform);

                throw;
            }
        }

        private void OnTargetReached()
        {           
            var curTarget = controller.CurrentTarget;
            if (curTarget != null && !curTarget.IsUnvailableForAttack)
            {
                //ignore attack flying target
                if (curTarget is IBattleController && (curTarget as IBattleController).IsInState<IFallingState>())
                {
                    return;
                }

                if (curTarget is IAirUnitController)
                {
                    return;
                }

                var pos = new Vector2(curTarget.GraphicPosition.x, curTarget.GraphicPosition.y);	// Спелл будет вылетать из погибающего, если передать новый объект Vector3
                var bulletA = controller.WeaponData.float1;
                var bulletB = controller.WeaponData.float2;
                // The spell is looked up from the weapon's float1 and float2 fields, truncated to
                // ints.
                var spellData = GameDataManager.GetSpell((int)bulletA, (int)bulletB);
                var spell = GamePrefabManager.GetSpell(spellData.TypeID);

                var instance = (GameObject) UnityEngine.Object.Instantiate(spell, pos, new Quaternion());
                if (instance != null)
                {
                    // The spell is parented under the planet transform. The cast to
                    // DragonController means this state must run on a dragon.
                    instance.transform.parent = Profiles.CurrentPlanet.GetTransform();
                    SpellBase attackSpell = instance.GetComponent<SpellBase>();

                    attackSpell.SetSpellData(spellData, ((DragonController) controller).IsEnemy);

                }
            }
        }
    }
}

/*
 * Attack state that also treats a target as not attackable when its health is already full
 * (HPInPercent of 1 or more), so healthy targets are skipped.
 */
using UnityEngine;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model;

using ru.albevex.orbix.attack;
namespace ru.albevex.orbix.world.units
{
	public class MedicAttackState : BaseUnitAttackState
	{
		public MedicAttackState() : base() { }

	    protected override bool IsCannotAttack()
        {
			return target == null || target.IsUnvailableForAttack || !controller.CanAttack(target) || target.HPInPercent >= 1;
        }
	}
}

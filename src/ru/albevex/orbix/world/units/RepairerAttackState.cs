/*
 * Attack state that keeps the inherited attack behavior unchanged.
 */
using UnityEngine;
using Assets.Attack.Weapons.Weapons;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
namespace ru.albevex.orbix.world.units
{
	public class RepairerAttackState : BaseUnitAttackState
	{
		public RepairerAttackState() : base() { }

	}
}

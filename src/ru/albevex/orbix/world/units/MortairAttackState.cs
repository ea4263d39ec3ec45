/*
 * Attack state that uses the inherited attack behavior without changes.
 */
using Assets.Attack.Weapons.Weapons;
namespace ru.albevex.orbix.world.units
{
	public class MortairAttackState : BaseUnitAttackState
	{
		public MortairAttackState() : base() { }
	}
}

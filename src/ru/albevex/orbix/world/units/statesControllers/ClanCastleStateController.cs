/*
 * Clan castle building: same idle and attack cycle as other defense buildings, with its own attack
 * state.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class ClanCastleStateController : BaseDefenseBuildingStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<ClanCastleAttackState>();
			InitState<FindTargetState>();
			InitState<FreezeState>();

			TransitAfterAttackState();
		}
	}
}

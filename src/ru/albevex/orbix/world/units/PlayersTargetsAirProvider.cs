/*
 * Accepts targets that are off the ground or flagged LowFlying, after the base exclusion check.
 */
namespace ru.albevex.orbix.world.units
{
    public class PlayersTargetsAirProvider : PlayersTargetsProvider
    {
        public PlayersTargetsAirProvider()
        {
        }

        public override bool CheckTarget(ITargetBase target)
        {
            return base.CheckTarget(target) && (!target.IsOnGround || target.LowFlying);
        }
    }
}

/*
 * Ground targeting limited to targets on the same layer as the unit itself.
 */
namespace ru.albevex.orbix.world.units
{
    public class PlayersTargetsGroundProviderOwnLayer : PlayersTargetsGroundProvider
    {
        public PlayersTargetsGroundProviderOwnLayer()
        {
        }

        public override bool CheckTarget(ITargetBase target)
        {
            return base.CheckTarget(target) && target.GetLayer() == currentUnit.GetTargetBase().GetLayer();
        }
    }
}

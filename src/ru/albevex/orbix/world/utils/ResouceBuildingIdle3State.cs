/*
 * Resource-building idle state using the "idle3" animation key.
 */
namespace ru.albevex.orbix.world.utils
{
    public class ResouceBuildingIdle3State : ResourceBuildingIdleAnimation
    {
        protected override string GetAnimationKey()
        {
            return "idle3";
        }
    }
}

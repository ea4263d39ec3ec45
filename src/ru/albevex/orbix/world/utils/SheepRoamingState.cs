/*
 * Builds the sheep's roaming state machine on Start. It shares the animator helper, injects the
 * controller and registers walk, idle, direction-change and eat states, so roaming picks among
 * these four.
 */
namespace ru.albevex.orbix.world.utils
{
    public class SheepRoamingState : CitizenRoamingState
    {
        protected override void Start()
        {
            base.Start();
            stateController = new RoamingStateController();
            stateController.animatorHelper = animatorHelper;

            Container.Inject(stateController);

            // Инициализируем состояния так, чтобы первым состоянием был стандрартный WalkRoamingState
            stateController.AddState(new WalkRoamingState(moveState));
            stateController.AddState(new IdleRoamingState());
            stateController.AddState(new ChangeDirectionRoamingState(moveState));
            stateController.AddState(new SheepEatRoamingState());
        }
    }
}

/*
 * Builds the peasant's roaming state machine on Start. It creates a controller, gives it this
 * object's animator helper, injects its dependencies and registers seven states, walking first.
 * States then move between themselves through the controller.
 */
namespace ru.albevex.orbix.world.utils
{
    public class PeasantRoamingState : CitizenRoamingState
    {
        public PeasantController peasantController;

        protected override void Start()
        {
            base.Start();
            stateController = new RoamingStateController();
            stateController.animatorHelper = animatorHelper;

            Container.Inject(stateController);

            // Инициализируем состояния так, чтобы первым состоянием был стандрартный WalkRoamingState
            stateController.AddState(new WalkRoamingState(moveState));
            stateController.AddState(new PeasantIdleRoamingState());
            stateController.AddState(new ChangeDirectionRoamingState(moveState));
            stateController.AddState(new PeasantPickingRoamingState());
            stateController.AddState(new PeasantIdle1RoamingState());
            stateController.AddState(new PeasantIdle2RoamingState());
            // peasantController must be assigned before Start, because the fade state keeps this
            // reference. Each state type may be added only once, since the controller keys states
            // by type.
            stateController.AddState(new PeasantFadeRoamingState(peasantController));
         }
    }
}

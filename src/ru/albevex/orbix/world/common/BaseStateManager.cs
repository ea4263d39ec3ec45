/*
 * Holds a current and a default state of any type. SetState assigns without consulting
 * CheckTransition, which accepts every state unless overridden, and BackToDefault restores the
 * default.
 */
namespace ru.albevex.orbix.world.common
{
    public class BaseStateManager<T> : IStateManager<T>
    {
        protected T defaultState;
        protected T currentState;

        public T GetState()
        {
            return currentState;
        }

        public void SetState(T newState)
        {
            currentState = newState;
        }

        public virtual bool CheckTransition(T newState)
        {
            return true;
        }

        public void BackToDefault()
        {
            currentState = defaultState;
        }

        public void SetDefault(T newDefaultState)
        {
            defaultState = newDefaultState;
        }
    }
}

/*
 * Generic state holder with a replaceable default and a bool transition check.
 */
namespace ru.albevex.orbix.world.common {
	public interface IStateManager<T> {
		T GetState();
		void SetState(T newState);
		bool CheckTransition(T newState);
		void BackToDefault();
		void SetDefault(T newDefaultState);
	}
}

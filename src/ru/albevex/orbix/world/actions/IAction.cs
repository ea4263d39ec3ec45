/*
 * DoAction reports a bool; RunAction picks the action by its type parameter.
 */
namespace ru.albevex.orbix.world.actions{
	public interface IAction{
		bool DoAction ();
	}
	public interface IActionManager{
		void ContinueAction ();
		bool RunAction <T>() where T : IAction;
	}
}

/*
 * Declares a module hook that is initialized with an ApplicationContext.
 */
namespace Albevex.Serialization
{
	public interface ModuleContext
	{
		void init(ApplicationContext appContext);
	}
}

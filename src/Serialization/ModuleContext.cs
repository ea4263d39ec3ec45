using Albevex.Serialization;

namespace Serialization
{
	/// <summary>
	/// This type lives in namespace Serialization, apart from Albevex.Serialization.ModuleContext;
	/// the two aren't interchangeable.
	/// </summary>
	public interface ModuleContext
	{
		void init(ApplicationContext appContext);
	}
}

/*
 * Tickable ping sender that can be reset on or assigned to an IConnection.
 */
namespace ru.albevex.orbix.network.controllers
{
	public interface IPingController : ITickable
	{
		void Reset(IConnection connection);

		void Assign(IConnection connection);

		void SendAllPing();
	}
}

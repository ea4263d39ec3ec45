/*
 * Sends a string message to an int id.
 */
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.managers {
	public interface IFriendsManager {
		void SendMsg (int id, string msg);
	}
}

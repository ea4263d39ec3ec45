/*
 * Command with no fields; its type alone is the message, and ToString prints only the command
 * name.
 */
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{
	public class PvpRequestBattlesToWatch : BasicCommand
	{
		public PvpRequestBattlesToWatch() {
		}

		public override string ToString() {
			return "{\"COMMAND\": \"PvpRequestBattlesToWatch\"}";
		}
	}
}

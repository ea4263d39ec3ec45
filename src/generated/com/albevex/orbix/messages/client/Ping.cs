/*
 * Ping command with no fields; ToString yields fixed JSON-like text naming the command.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class Ping : BasicCommand
	{
		public Ping()
		{
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"Ping\"}";
		}
	}
}

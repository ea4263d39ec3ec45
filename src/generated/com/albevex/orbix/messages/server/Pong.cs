/*
 * Describes a command with no fields, whose ToString gives only its name.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	public class Pong : BasicCommand

	{

		public Pong()
		{
		}
		public override string ToString()
		{
			return "{\"COMMAND\": \"Pong\"" + "}";
		}
	}

}

/*
 * StarsToChest command with no fields; ToString returns fixed JSON-like text naming it.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class StarsToChest : BasicCommand
	{
		public StarsToChest()
		{
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"StarsToChest\"}";
		}
	}
}

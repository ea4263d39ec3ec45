/*
 * RemoveTombstones command with no fields; ToString returns fixed JSON-like text naming it.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class RemoveTombstones : BasicCommand
	{
		public RemoveTombstones()
		{
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"RemoveTombstones\"}";
		}
	}
}

/*
 * Holds the outcome of a tombstone-removal request: a status code, an errors string and an int
 * array of rewards. It has plain accessors and a JSON-like ToString.
 */
namespace generated.com.albevex.orbix.messages.server
{
	using Albevex.Serialization;
	using BasicCommand = Albevex.Serialization.BasicCommand;
	using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;

	public class RemoveTombstonesResponse : BasicCommand
	{
		public short status;
		public string errors;
		/// <summary>
		/// May be null. The serializer then writes count 0, and deserializing gives back an empty
		/// array rather than null.
		/// </summary>
		public int[] tombstoneReward;

		public RemoveTombstonesResponse()
		{
		}

		public short getStatus()
		{
			return status;
		}

		public void setStatus(short status)
		{
			this.status = status;
		}

		public string getErrors()
		{
			return errors;
		}

		public void setErrors(string errors)
		{
			this.errors = errors;
		}

		public int[] getTombstoneReward()
		{
			return tombstoneReward;
		}

		public void setTombstoneReward(int[] tombstoneReward)
		{
			this.tombstoneReward = tombstoneReward;
		}

		public override string ToString()
		{
			// arrayToString formats the reward array, so a null array and an empty one can print
			// differently even though both travel as count 0.
			return "{\"COMMAND\": \"RemoveTombstonesResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + ", " + "\"tombstoneReward\": " + BinarySerializeUtils.arrayToString(tombstoneReward) + "}";
		}
	}
}

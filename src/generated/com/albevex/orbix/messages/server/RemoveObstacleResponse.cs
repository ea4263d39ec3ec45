/*
 * Holds the outcome of an obstacle-removal request as a short status code and an errors string. It
 * has plain accessors and a JSON-like ToString, which its serializer's error log uses.
 */
namespace generated.com.albevex.orbix.messages.server
{
	using Albevex.Serialization;
	using BasicCommand = Albevex.Serialization.BasicCommand;
	using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;

	public class RemoveObstacleResponse : BasicCommand
	{
		public short status;
		public string errors;

		public RemoveObstacleResponse()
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

		/// <summary>
		/// Fields appear in the same order the serializer writes them, each formatted by
		/// BinarySerializeUtils.toString.
		/// </summary>
		public override string ToString()
		{
			return "{\"COMMAND\": \"RemoveObstacleResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + "}";
		}
	}
}

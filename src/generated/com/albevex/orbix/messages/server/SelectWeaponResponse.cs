/*
 * Holds the outcome of a weapon-selection request as a short status code and an errors string. It
 * has plain accessors and a JSON-like ToString used in serializer error logs.
 */
namespace generated.com.albevex.orbix.messages.server
{
	using Albevex.Serialization;
	using BasicCommand = Albevex.Serialization.BasicCommand;
	using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;

	public class SelectWeaponResponse : BasicCommand
	{
		public short status;
		public string errors;

		public SelectWeaponResponse()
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

		public override string ToString()
		{
			// Formats status and errors with BinarySerializeUtils.toString, in the same order the
			// serializer puts them on the wire.
			return "{\"COMMAND\": \"SelectWeaponResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + "}";
		}
	}
}

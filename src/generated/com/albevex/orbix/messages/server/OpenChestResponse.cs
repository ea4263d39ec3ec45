/*
 * Holds the server's reply to opening a chest: a status code and an errors string, with accessors
 * and a JSON-like ToString for logging.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	public class OpenChestResponse : BasicCommand

	{

		public short status;
		public string errors;
		public OpenChestResponse()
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
			return "{\"COMMAND\": \"OpenChestResponse\", " +
				"\"status\": " + BinarySerializeUtils.toString((object)status) + ", " +
				"\"errors\": " + BinarySerializeUtils.toString(errors) + "}";
		}
	}

}

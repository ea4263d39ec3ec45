/*
 * Holds the server's reply to a battle deck change: a status code and an errors string. ToString
 * renders both as JSON-like text for logs, formatting them through BinarySerializeUtils.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	public class ModifyBattleDeckResponse : BasicCommand

	{

		public short status;
		public string errors;
		public ModifyBattleDeckResponse()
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
			return "{\"COMMAND\": \"ModifyBattleDeckResponse\", " +
				"\"status\": " + BinarySerializeUtils.toString((object)status) + ", " +
				"\"errors\": " + BinarySerializeUtils.toString(errors) + "}";
		}
	}

}

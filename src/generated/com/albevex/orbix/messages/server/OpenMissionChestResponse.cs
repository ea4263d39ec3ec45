/*
 * Holds the server's reply to opening a mission chest: a status code, an errors string and a
 * nested Chest structure. It has plain accessors and a ToString that formats all three as
 * JSON-like text for logs.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	public class OpenMissionChestResponse : BasicCommand

	{

		public short status;
		public string errors;
		/// <summary>
		/// Stored by reference, so setChest and getChest share the caller's Chest object instead of
		/// copying it.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.Chest chest;
		public OpenMissionChestResponse()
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
		public generated.com.albevex.orbix.messages.structures.Chest getChest()
		{
			return chest;
		}
		public void setChest(generated.com.albevex.orbix.messages.structures.Chest chest)
		{
			this.chest = chest;
		}
		public override string ToString()
		{
			return "{\"COMMAND\": \"OpenMissionChestResponse\", " +
				"\"status\": " + BinarySerializeUtils.toString((object)status) + ", " +
				"\"errors\": " + BinarySerializeUtils.toString(errors) + ", " +
				"\"chest\": " + BinarySerializeUtils.toString(chest) + "}";
		}
	}

}

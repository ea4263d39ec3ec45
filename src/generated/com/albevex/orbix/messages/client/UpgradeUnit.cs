/*
 * UpgradeUnit command holding a single byte itemId, with a getter, a setter and a ToString that
 * prints itemId as a number.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class UpgradeUnit : BasicCommand
	{
		public byte itemId;

		public UpgradeUnit()
		{
		}

		public byte getItemId()
		{
			return this.itemId;
		}

		public void setItemId(byte itemId)
		{
			this.itemId = itemId;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"UpgradeUnit\", \"itemId\": " + this.itemId + "}";
		}
	}
}

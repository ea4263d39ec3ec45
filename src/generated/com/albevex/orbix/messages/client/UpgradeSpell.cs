/*
 * UpgradeSpell command holding a single byte itemId, with a getter, a setter and a ToString that
 * prints itemId as a number.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class UpgradeSpell : BasicCommand
	{
		public byte itemId;

		public UpgradeSpell()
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
			return "{\"COMMAND\": \"UpgradeSpell\", \"itemId\": " + this.itemId + "}";
		}
	}
}

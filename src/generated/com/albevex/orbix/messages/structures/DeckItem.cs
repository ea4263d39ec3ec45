/*
 * Pairs a short deckType with a byte typeId as public fields with get/set pairs. ToString passes
 * deckType through BinarySerializeUtils.toString and prints typeId directly.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class DeckItem : BasicStructure
	{
		public  short deckType;
		public  byte typeId;

		public short getDeckType()
		{
			return this.deckType;
		}

		public void  setDeckType(short deckType)
		{
			this.deckType = deckType;
		}

		public byte getTypeId()
		{
			return this.typeId;
		}

		public void  setTypeId(byte typeId)
		{
			this.typeId = typeId;
		}

        public override string ToString()
        {
            return "{\"deckType\": " + BinarySerializeUtils.toString(this.deckType) + ", \"typeId\": " + this.typeId + "}";
        }
	}
}

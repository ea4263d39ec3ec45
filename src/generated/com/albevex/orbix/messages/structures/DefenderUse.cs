/*
 * Pairs a unit type byte with an int frame as public fields with get/set pairs. ToString prints
 * both numbers in JSON-shaped text for logging.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class DefenderUse : BasicStructure
	{
		public  byte unitTypeId;
		public  int frame;

		public byte getUnitTypeId()
		{
			return this.unitTypeId;
		}

		public void  setUnitTypeId(byte unitTypeId)
		{
			this.unitTypeId = unitTypeId;
		}

		public int getFrame()
		{
			return this.frame;
		}

		public void  setFrame(int frame)
		{
			this.frame = frame;
		}

        public override string ToString()
        {
            return "{\"unitTypeId\": " + this.unitTypeId + ", \"frame\": " + this.frame + "}";
        }
	}
}

/*
 * Pairs a short awardKind with an int count as public fields with get/set pairs. ToString passes
 * awardKind through BinarySerializeUtils.toString and prints count as a plain number.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class GenericAwardStructure : BasicStructure
	{
		public  short awardKind;
		public  int count;

		public short getAwardKind()
		{
			return this.awardKind;
		}

		public void  setAwardKind(short awardKind)
		{
			this.awardKind = awardKind;
		}

		public int getCount()
		{
			return this.count;
		}

		public void  setCount(int count)
		{
			this.count = count;
		}

        public override string ToString()
        {
            return "{\"awardKind\": " + BinarySerializeUtils.toString(this.awardKind) + ", \"count\": " + this.count + "}";
        }
	}
}

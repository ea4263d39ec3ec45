/*
 * Carries one unit drop: a byte unit type id, an int level, float x and y, and an int frame. Each
 * is a public field that also has a getter/setter pair.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using Albevex.Serialization;


	public class UnitDrop : BasicStructure
	{
		public byte unitTypeId;
		public int level;
		public float x;
		public float y;
		public int frame;

		public UnitDrop()
		{
		}


		public byte getUnitTypeId()
		{
			return unitTypeId;
		}

		public void setUnitTypeId(byte unitTypeId)
		{
			this.unitTypeId = unitTypeId;
		}

		public int getLevel()
		{
			return level;
		}

		public void setLevel(int level)
		{
			this.level = level;
		}

		public float getX()
		{
			return x;
		}

		public void setX(float x)
		{
			this.x = x;
		}

		public float getY()
		{
			return y;
		}

		public void setY(float y)
		{
			this.y = y;
		}

		public int getFrame()
		{
			return frame;
		}

		public void setFrame(int frame)
		{
			this.frame = frame;
		}


		/// <summary>
		/// Builds a JSON-like text of all five fields, which the deserializer logs when reading a
		/// drop fails.
		/// </summary>
		override public string ToString()
		{
			return "{\"unitTypeId\": " + unitTypeId + ", \"level\": " + level + ", \"x\": " + x + ", \"y\": " + y + ", \"frame\": " + frame + "}";
		}
	}
}

/*
 * Carries one spell use: a byte type id, an int level, float x and y, and an int frame. Each is
 * exposed both as a public field and through a getter/setter pair.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using Albevex.Serialization;


	public class SpellUse : BasicStructure
	{
		public byte typeId;
		public int level;
		public float x;
		public float y;
		public int frame;

		public SpellUse()
		{
		}


		public byte getTypeId()
		{
			return typeId;
		}

		public void setTypeId(byte typeId)
		{
			this.typeId = typeId;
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
		/// Builds a JSON-like text from the five fields; the deserializer logs this text when a
		/// read fails.
		/// </summary>
		override public string ToString()
		{
			return "{\"typeId\": " + typeId + ", \"level\": " + level + ", \"x\": " + x + ", \"y\": " + y + ", \"frame\": " + frame + "}";
		}
	}
}

/*
 * Stores a tombstone's byte type id and float x/y position, with getter/setter pairs and a
 * JSON-like ToString that the serializer's error log uses.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using Albevex.Serialization;


	public class Tombstone : BasicStructure
	{
		public byte typeID;
		public float x;
		public float y;

		public Tombstone()
		{
		}


		public byte getTypeID()
		{
			return typeID;
		}

		public void setTypeID(byte typeID)
		{
			this.typeID = typeID;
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


		override public string ToString()
		{
			return "{\"typeID\": " + typeID + ", \"x\": " + x + ", \"y\": " + y + "}";
		}
	}
}

/*
 * Pairs an int level with an int delay as public fields with getter/setter pairs. ToString gives
 * the JSON-like text the serializer logs on a failed read.
 */
namespace generated.com.albevex.orbix.model
{
	using Albevex.Serialization;


	public class LevelToLobbyDelayStructure : BasicStructure
	{
		public int level;
		public int delay;

		public LevelToLobbyDelayStructure()
		{
		}


		public int getLevel()
		{
			return level;
		}

		public void setLevel(int level)
		{
			this.level = level;
		}

		public int getDelay()
		{
			return delay;
		}

		public void setDelay(int delay)
		{
			this.delay = delay;
		}


		override public string ToString()
		{
			return "{\"level\": " + level + ", \"delay\": " + delay + "}";
		}
	}
}

/*
 * Holds two int arrays, capturedPlanets and exploredClouds, as public fields with get/set pairs
 * that share the caller's arrays by reference. ToString prints both through
 * BinarySerializeUtils.arrayToString in JSON-shaped text.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class GalaxyMap : BasicStructure
	{
		public  int[] capturedPlanets;
		public  int[] exploredClouds;

		public int[] getCapturedPlanets()
		{
			return this.capturedPlanets;
		}

		public void  setCapturedPlanets(int[] capturedPlanets)
		{
			this.capturedPlanets = capturedPlanets;
		}

		public int[] getExploredClouds()
		{
			return this.exploredClouds;
		}

		public void  setExploredClouds(int[] exploredClouds)
		{
			this.exploredClouds = exploredClouds;
		}

        public override string ToString()
        {
            return "{\"capturedPlanets\": " + BinarySerializeUtils.arrayToString(this.capturedPlanets) + ", \"exploredClouds\": " + BinarySerializeUtils.arrayToString(this.exploredClouds) + "}";
        }
	}
}

/*
 * Planet record with an id, name, level and PlanetObjectType, keeping the enemy, resource and
 * attack cost values as strings.
 */
using System;

namespace ru.albevex.orbix.external.models
{
	[Serializable]
	public class GalaxyMapPlanetData
	{
		public int Id;
		public string Name;

		public int Level; 

		public PlanetObjectType Type;
		public String EnemyID;
		public String ResourceType;
		public String AttackCost;
	}
}

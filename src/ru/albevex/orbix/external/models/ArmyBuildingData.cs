/*
 * Adds queue length, troop capacity and an IsSold integer to building data, and derives its unique
 * id from TypeID and the constant 3.
 */
using System;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.external.models
{
	[Serializable]
	public class ArmyBuildingData : BuildingData
	{
		public int QueueLength;

		public int TroopCapacity;

		public int IsSold;

		public override int GetUniqueId()
		{
			return PlanetHelper.GetUniqueBuildingId ((short)TypeID, 3);
		}
	}
}

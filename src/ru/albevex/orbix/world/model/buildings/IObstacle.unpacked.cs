/*
 * An obstacle on a sector with a short id. It reports state, type, data, removal cost and reward,
 * and supports starting, trying, boosting and cancelling destruction.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.model.buildings {
	public interface IObstacle : IMonoBehaviour {
		void InitFromStructure (short id, IPlanetSector sector);
		short GetID ();
		BuildingState GetState ();
		string GetObstacleType ();

		ObstacleData GetData ();
		ResourceMap GetRemovalCost();
		ResourceMap GetReward ();

		void BoostDestruction ();
		void StartDestruction ();
		void CancelDestruction ();
		void TryStartDestruction ();
	}
}

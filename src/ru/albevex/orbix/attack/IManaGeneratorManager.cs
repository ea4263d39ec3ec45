/*
 * Mana generation: generators keyed by int index with a per-second rate, direct adding and
 * spending of mana, and a multiplier.
 */
namespace ru.albevex.orbix.attack
{
	public interface IManaGeneratorManager
	{
		void Init();

		void AddGenerator(int index, float countPeerSec);

		void AddMana(int count);

		void RemoveGenerator(int index);

		void UseMana(int countUse);

		float GetPerSecond();

		void AddMuldiplicator(float val);

		float GetMultiplicator();
	}
}

/*
 * Stores and fetches Vector2 attack positions by target, height and range; a single call clears
 * all of them.
 */
namespace ru.albevex.orbix.attack
{
	public interface IAttackCacheManager
	{
		UnityEngine.Vector2[] TryGetPositionsForAttack(ITargetBase target, float height, float range);

		void CachePositionsForAttack(ITargetBase target, float height, float range, UnityEngine.Vector2[] points);

		void ClearPositionsForAttack();
	}
}

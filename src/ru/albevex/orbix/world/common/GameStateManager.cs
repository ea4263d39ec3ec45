/*
 * Binds the generic state manager base to GameState and adds no behaviour.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.common
{
	public class GameStateManager : BaseStateManager<GameState>
	{
		public GameStateManager()
		{
		}
	}
}

using ru.albevex.orbix.world.common;

namespace Albevex.Iding
{
    /// <summary>
    /// Game states by the names the attack button uses: before a battle the player is building
    /// on the home planet.
    /// </summary>
    public static class State
    {
        public const GameState Predbattle = GameState.Building;
    }
}

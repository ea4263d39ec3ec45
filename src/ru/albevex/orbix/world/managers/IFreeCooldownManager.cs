namespace ru.albevex.orbix.world.managers
{
    /// <summary>
    /// A second cooldown manager, ticked separately, for effects and UI timers.
    /// </summary>
    public interface IFreeCooldownManager : ICooldownManager
    {
    }
}

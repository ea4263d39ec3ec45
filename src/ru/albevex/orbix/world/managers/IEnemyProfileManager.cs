namespace ru.albevex.orbix.world.managers
{
    /// <summary>
    /// The profile manager of the planet being visited or attacked.
    /// </summary>
    public interface IEnemyProfileManager : IProfileManager
    {
    }
}

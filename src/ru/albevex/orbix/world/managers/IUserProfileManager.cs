namespace ru.albevex.orbix.world.managers
{
    /// <summary>
    /// The player's own profile manager.
    /// </summary>
    public interface IUserProfileManager : IProfileManager
    {
    }
}

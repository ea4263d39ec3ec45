/*
 * Profile tied to the injected user profile manager, which InitializeManager initializes through
 * GetProfileManager.
 */
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.model
{
    public class UserProfile : BaseProfile
    {
        [IoC.Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        public override IProfileManager GetProfileManager()
        {
            return UserProfileManager;
        }

        protected override void InitializeManager()
        {
            GetProfileManager().Initialize();
        }
    }
}

/*
 * Profile of an attacked player whose manager is the injected enemy profile manager.
 * Initialization only calls Initialize on that manager, so injection must happen first.
 */
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.model
{
	public class EnemyProfile : BaseProfile
	{
		public EnemyProfile() : base()
		{
		}

		[IoC.Inject]
		public IEnemyProfileManager EnemyProfileManager { protected get; set; }

		public override IProfileManager GetProfileManager()
		{
			return EnemyProfileManager;
		}

		protected override void InitializeManager()
		{
			GetProfileManager().Initialize();
		}
	}
}

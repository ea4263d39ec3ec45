/*
 * Pays the planet core's activation cost and starts the activation, or returns false after the
 * resource offer if the resources are short.
 */
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class CoreActivationAction: BaseAction
	{
		public CoreActivationAction()
		{
		}

		public override bool DoAction()
		{
			ICore core = Profiles.UserPlanet.Core;

			bool isEnough = CheckResources(core.GetCoreActivationCost());

			if (isEnough)
			{
				core.StartActivateCore();

				return true;
			}
			else
			{
				return false;
			}
		}
	}
}

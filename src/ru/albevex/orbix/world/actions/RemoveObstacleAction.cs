/*
 * Starts clearing the selected obstacle after checking for a free builder and paying the
 * obstacle's removal cost.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.actions
{
	class RemoveObstacleAction:BaseAction
	{
		public RemoveObstacleAction()
		{
		}

		public override bool DoAction()
		{
			if (!CheckBuilder())
			{
				return false;
			}
			if (CheckResources(SectorUIManager.GetObstacle().GetRemovalCost()))
			{
				SectorUIManager.GetObstacle().StartDestruction();
				// The change event is raised so that views of the selected sector pick up that the
				// obstacle is now being destroyed.
				SectorUIManager.OnSelectedSectorChanged.TryCall();
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}

/*
 * Spends gems to finish the builder's current job at once, so the builder becomes free. It returns
 * false when the builder manager has no sector.
 */
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.actions
{
	public class FreeBuilderAction:BaseAction
	{
		public FreeBuilderAction()
		{
		}

		public override bool DoAction()
		{
			if (BuilderManager.Sector == null)
			{
				return false;
			}
			// The same gem price is used for the check and for BoostProcess, which receives it as
			// its argument.
			int price = SectorUIManager.GetGemBuildTimePrice(BuilderManager.Sector);

			bool isEnough = CheckGem(price);
			if (isEnough)
			{
				SectorUIManager.BoostProcess(price);
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}

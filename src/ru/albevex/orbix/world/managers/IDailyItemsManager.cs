/*
 * Exposes three settable DailyItem properties and declares no methods.
 */
using ru.albevex.orbix.world.data;

namespace ru.albevex.orbix.world.managers
{
	public interface IDailyItemsManager
	{
		DailyItem 	GoldForRec			{ get; set; }
		DailyItem 	CommonCardForGold 	{ get; set; }
		DailyItem 	RareCardForGold 	{ get; set; }

	}
}

using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class BuyDailyItemsAction:BaseAction
	{
		public BuyDailyItemsAction()
		{
		}

		public override bool DoAction()
		{

			int price = 0;
			// Types 0, 1 and 2 each select a gold price from the chest-shop window; any other
			// value leaves the price at 0.
			switch (rootContext.WindowChestShop.buyItemType)
			{
				case 0 :
					price = rootContext.WindowChestShop.RecForGoldPrice;
					break;
				case 1:
					price = rootContext.WindowChestShop.CommonCardForGoldPrice;
					break;
				case 2:
					price = rootContext.WindowChestShop.RareCardForGoldPrice;
					break;
			}
			// The price is turned into a gold map from text, for example 30 becomes "30 Gold".
			ResourceMap missingRes = ResourceMap.StringToResourceMap(price + " Gold");
			bool isEnough = CheckResources(missingRes);
			if (isEnough)
			{
				// This is reached only after the gold has been deducted.
				rootContext.WindowChestShop.BuyDailiItem();

				return true;
			}

			return false;
		}
	}
}

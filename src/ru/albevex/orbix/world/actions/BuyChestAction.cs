/*
 * Spends gems on the chest waiting to be bought, at the chest's own gem price. With no chest it
 * returns false; without enough gems it shows the insufficient-gems dialog.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class BuyChestAction:BaseAction
	{
		public BuyChestAction()
		{
		}

		public override bool DoAction()
		{
			BoughtChest chest = ShipsManager.GetBoughtChest();
			if (chest == null)
			{
				return false;
			}
			int price = chest.gemPrice;
			if (price <= UserProfileManager.GetGems())
			{
				(ShipsManager as ShipsManager).BuyChest();
				UserProfileManager.ChangeGems(-price);
				return true;
			}
			else
			{
				mmController.BackToRoot();
				mmController.ShowDialogUnsufficientGems(price);
				mmController.ChangeState(MainMenuState.DialogWindow);
				return false;
			}
		}
	}
}

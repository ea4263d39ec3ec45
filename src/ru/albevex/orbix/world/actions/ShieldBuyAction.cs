/*
 * Buys the currently offered shield for gems and sends the purchase, then goes back one menu
 * level.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class ShieldBuyAction:BaseAction
	{
		public ShieldBuyAction()
		{
		}

		public override bool DoAction()
		{
			IShieldController shieldController = Profiles.UserPlanet.ShieldController;
			int price = shieldController.GetPriceBuyCurrentShild();
			if (CheckGem(price))
			{
				// The gems are deducted before the purchase is sent, with IsViewShield passed as
				// the second argument to ChangeGems.
				UserProfileManager.ChangeGems(-price, shieldController.IsViewShield);
				shieldController.SendBuyShild();
				mmController.Back();
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}

/*
 * Pays gems to finish opening the boosted ship now, with a price derived from the seconds
 * remaining. With no boosted ship it returns false; without enough gems it opens the
 * insufficient-gems dialog.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class BoostOpenShipAction:BaseAction
	{
		public BoostOpenShipAction()
		{
		}

		public override bool DoAction()
		{
			ShipItem ship = ShipsManager.GetBoostedShip();
			if (ship == null)
			{
				return false;
			}
			int timeLeft = ship.GetTimeLeft(GameManager.GetCurrentTime());
			int price = ResourceHelper.GetTimeGemPrice(timeLeft);
			// The gem balance is compared directly instead of through CheckGem, so this path also
			// switches the menu to the dialog-window state.
			if (price <= UserProfileManager.GetGems())
			{
				(ShipsManager as ShipsManager).BoostOpen();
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

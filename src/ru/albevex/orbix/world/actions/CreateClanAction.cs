/*
 * Charges the gold price for founding a clan, read from common game data and cast to int. DoAction
 * itself only charges and reports success.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class CreateClanAction:BaseAction
	{
		public CreateClanAction()
		{
		}

		public override bool DoAction()
		{
			int price = (int)GameDataManager.GetCommonData("ClanCreatePriceGold");
			ResourceMap cost = new ResourceMap();
			cost.Add(ResourceType.Gold, price);

			bool isEnough = CheckResources(cost);
			if (isEnough)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// After missing gold has been bought through the resource offer, this charges again and
		/// creates the clan in the window model only if that charge succeeds.
		/// </summary>
		protected override void Continue()
		{
			if (DoAction())
			{
				rootContext.ClanWindow.CreateForm.CreateClanInModel();
			}
		}
	}
}

/*
 * Pays the gold wager for the PvP bet type chosen in the bet window, then initialises the window
 * and loads an opponent planet for that type.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class StartPvpBetAction : BaseAction
	{
		public StartPvpBetAction()
		{
		}

		public override bool DoAction()
		{
			// WAGER_GOLD_100 costs 100 gold, and any other bet type costs 1000.
			int price = rootContext.WindowPvpBet.PvpType == BattleType.WAGER_GOLD_100 ? 100 : 1000;
			ResourceMap missingRes = ResourceMap.StringToResourceMap(price + " Gold");
			bool isEnough = CheckResources(missingRes);
			if (isEnough)
			{
				MainMenuController.Instance.GetRootContext().WindowPvpBet.Init();
				rootContext.WindowPvpBet.LoadPvpPlanet(rootContext.WindowPvpBet.PvpType);
				return true;
			}
			return false;
		}
	}
}

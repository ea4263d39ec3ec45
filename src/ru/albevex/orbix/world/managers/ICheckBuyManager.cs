/*
 * Bool affordability checks for resources, gems, builder, town hall level and cards. Every card
 * check except the island one takes an id.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.managers{
	public interface ICheckBuyManager
	{
		bool CheckResources (ResourceMap price);
		bool CheckGem (int price);
		bool CheckBuilder ();
		bool CheckTHLevel ();
		bool CheckWeaponCard (int id, int price);
		bool CheckIslandCard (int price);
		bool CheckSpellCard (int id, int price);
		bool CheckUnitCard (int id, int price);
	}
}

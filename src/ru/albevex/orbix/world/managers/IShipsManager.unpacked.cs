/*
 * Manages chest-carrying ships by slot id: listing, readying, flying, boosting, buying and
 * collecting. OnOpenShip reports the opened Chest, and OnCollectResponse takes a BasicCommand. The
 * Try methods return a bool outcome, and chest generation data can be listed for purchase.
 */
using generated.com.albevex.orbix.messages.structures;

using ru.albevex.orbix.external.models;

using System;
using Albevex.Serialization;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.managers {
	public interface IShipsManager {
		Action<Chest> OnOpenShip { get; set;}

		List<ShipItem> GetShips ();
		void SetReadyForOpening(int slotId);
		void Collect(int slotId);
		void StartFlight(int slotId);
		bool IsFlyShip ();
		bool TryBoostOpen (int slotId);
		bool TryBuyChest (int slotId, int price);
		ShipItem GetBoostedShip ();
		BoughtChest GetBoughtChest ();
		List<ChestGenData> GetChestIdForBuying ();
		List<ChestGenData> GetChestIdForBuyingEmptySlots (int count, List<int> shipsIdFoyBuyId);
		void OnCollectResponse(BasicCommand cmd);
		void CollectStarsShip ();
		void CollectClanAward ();
		bool IsAllShipsWaitingForAFlight ();
	}
}

namespace ru.albevex.orbix.network.Soket
{
	public enum BattleType : short
	{
		/// <summary>
		/// Stored as short; DUEL is 0.
		/// </summary>
		DUEL,
		PVE = 1,
		RANDOM_PVE = PVE,
		VS_BOT = 2,
		WAGER_GOLD_100 = 3,
		WAGER_GOLD_1000 = 4,
		RESOURCES = 5
	}
}

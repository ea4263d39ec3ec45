namespace ru.albevex.orbix.network.Soket
{
	public enum BattleType : short
	{
		/// <summary>
		/// Stored as short; DUEL is 0 and no member takes 1.
		/// </summary>
		DUEL,
		VS_BOT = 2,
		WAGER_GOLD_100 = 3,
		WAGER_GOLD_1000 = 4
	}
}

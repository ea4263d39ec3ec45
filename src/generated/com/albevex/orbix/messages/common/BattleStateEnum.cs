namespace generated.com.albevex.orbix.messages.common
{
	/// <summary>
	/// EnterAccount.battleState: 0 (a new profile) is no battle; BATTLE means a PvP battle is still running.
	/// </summary>
	public enum BattleStateEnum
	{
		BATTLE = 1
	}
}

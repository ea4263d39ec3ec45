/// <summary>
/// Values of WindowBattleCardsContext.UseMode: ChangeWithItem while a card waits for the deck slot it will replace.
/// </summary>
public static class BattleCardsUseMode
{
    public const int None = 0;
    public const int ChangeWithItem = 1;
}

/// <summary>
/// Card kinds: UNIT..ISLAND are the values of BattleCardItemContext.Type; Unit and Spell the card kinds of the chest
/// shop's encoded purchases, which share DailyItemType's values.
/// </summary>
public static class CardType
{
    public const int UNIT = 0;
    public const int SPELL = 1;
    public const int WEAPON = 2;
    public const int ISLAND = 3;

    public const int Spell = (int)DailyItemType.Spell;
    public const int Unit = (int)DailyItemType.Unit;
}

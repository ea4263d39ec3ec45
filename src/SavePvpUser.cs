/// <summary>
/// Record of one PvP participant in a replay, holding only the integer thLvl.
/// </summary>
public class SavePvpUser
{
    public int thLvl;
}

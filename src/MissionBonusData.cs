/// <summary>
/// Holds per-level gem, star and experience bonus values as plain public fields.
/// </summary>
public class MissionBonusData
{
    public int LevelId;
    public int GemFirstVictory;
    public int GemOtherVictory;

    public int RequiredAmountOfStars;
    public int ExpPoints;
}

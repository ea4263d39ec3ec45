/// <summary>
/// Record of one island build: level, side flag, position, frame and sector.
/// </summary>
public class SaveBuildIsland
{
    public int lvl;
    public int isEnemy;
    public float posX;
    public float posY;
    public int frame;
    public int sectorId;
}

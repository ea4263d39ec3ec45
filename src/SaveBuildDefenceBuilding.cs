/// <summary>
/// Record of one placed defence building: type, levels, weapon, side flag, layer, position and
/// frame.
/// </summary>
public class SaveBuildDefenceBuilding
{
    public int id;
    public int lvl;
    public int weaponId;
    public int weaponLvl;
    public int isEnemy;
    public int layerType;
    public float PosX;
    public float PosY;
    public int frame;
}

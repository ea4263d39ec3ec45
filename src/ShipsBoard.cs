/// <summary>
/// Codes of the ships board: a ship's status (ShipContext.Status) and the star ship type.
/// </summary>
public class ShipsBoard
{
    public enum shipStatus
    {
        empty,
        notFly,
        readyFly,
        fly
    }

    public enum shipTypes
    {
        Other
    }
}

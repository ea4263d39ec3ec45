/// <summary>
/// Codes of the ships board: a ship's status (ShipContext.Status, numbered as ShipContext.OnClick and
/// ShipsItemViewBinding read it) and the star ship type.
/// </summary>
public class ShipsBoard
{
    public enum shipStatus
    {
        fly = 1,
        notFly = 2,
        readyFly = 3,
        empty = 4
    }

    public enum shipTypes
    {
        Other
    }
}

/// <summary>
/// Record of one added generator, with its index and per-second value, kept in a replay.
/// </summary>
public class SaveAddGenerator
{
    public int index;
    public float perSecond;
}

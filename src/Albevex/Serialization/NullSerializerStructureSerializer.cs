namespace Albevex.Serialization
{
    /// <summary>
    /// Named by the mission, PvP and upgrade serializers' imports; they call nothing on it.
    /// </summary>
    public class NullSerializerStructureSerializer
    {
    }
}

namespace Albevex.Serialization
{
    /// <summary>
    /// Common base of the command and structure serializers.
    /// </summary>
    public interface ISerializer
    {
    }
}

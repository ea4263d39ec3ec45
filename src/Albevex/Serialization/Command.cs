namespace Albevex.Serialization
{
    /// <summary>
    /// Named by the server reply serializers' imports; the messages themselves derive from BasicCommand.
    /// </summary>
    public abstract class Command
    {
    }
}

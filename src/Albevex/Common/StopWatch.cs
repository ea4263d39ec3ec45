namespace Albevex.Common
{
    /// <summary>
    /// Named by the server reply serializers' imports; they call nothing on it.
    /// </summary>
    public class StopWatch
    {
    }
}

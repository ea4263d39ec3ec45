using System;

namespace Albevex.Serialization.runtime
{
    /// <summary>
    /// A response body that cannot be read back into commands.
    /// </summary>
    public class DeserializationException : Exception
    {
        public DeserializationException(string message, Exception cause = null) : base(message, cause)
        {
        }
    }
}

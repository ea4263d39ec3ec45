/*
 * Command base; each subclass supplies a session key string.
 */
namespace Albevex.Serialization
{
    public abstract class BasicEnterAccount: BasicCommand
    {
        public abstract string getSessionKey();
    }
}

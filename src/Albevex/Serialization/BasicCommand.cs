/*
 * Base for commands; getClassName gives the runtime type's full name.
 */
namespace Albevex.Serialization
{
    public abstract class BasicCommand
    {
        public string getClassName() {
            return this.GetType().ToString();
        }
    }
}

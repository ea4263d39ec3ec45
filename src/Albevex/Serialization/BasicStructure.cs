/*
 * Base for structures; getClassName gives the runtime type's full name.
 */
namespace Albevex.Serialization
{
    public abstract class BasicStructure
    {
        public string getClassName()
        {
            return this.GetType().ToString();
        }
    }
}

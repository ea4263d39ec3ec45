/*
 * Creates one binary serializer from the given logger and lets modules register with this context
 * through merge, which calls the module's init.
 */
using Albevex.Common;

namespace Albevex.Serialization
{
    public class ApplicationContext
    {
        public readonly Logger logger;

        public readonly BinarySerializer serializer;

        public ApplicationContext(Logger logger)
        {
            this.logger = logger;
            this.serializer = new BinarySerializer(logger);
        }

        public void merge(ModuleContext moduleContext)
        {
            moduleContext.init(this);
        }
    }
}

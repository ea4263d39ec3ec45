using System;
using System.Collections.Generic;
using System.IO;
using Albevex.Ported.Netty;

namespace Albevex.Serialization
{
    /// <summary>
    /// Keeps the command and structure serializers by type and by id, and routes commands to them.
    /// </summary>
    public abstract class ProtocolSerializer : IProtocolSerializer
    {
        protected readonly Dictionary<Type, ICommandSerializer> commandSerializers = new Dictionary<Type, ICommandSerializer>();
        protected readonly Dictionary<short, ICommandSerializer> commandSerializersById = new Dictionary<short, ICommandSerializer>();
        protected readonly Dictionary<Type, IStructureSerializer> structureSerializers = new Dictionary<Type, IStructureSerializer>();
        protected readonly Dictionary<short, IStructureSerializer> structureSerializersById = new Dictionary<short, IStructureSerializer>();

        public abstract long deserializeHeader(ChannelBuffer stream);

        public abstract long deserializeHeader(Stream stream);

        public abstract object deserializeStructure(ChannelBuffer stream);

        public bool canSerializeCommand(Type objType) {
            return commandSerializers.ContainsKey(objType);
        }

        /// <summary>
        /// Null when no serializer is registered for the type.
        /// </summary>
        public ICommandSerializer getSerializerFor<T>(Type objType) {
            ICommandSerializer result;
            return commandSerializers.TryGetValue(objType, out result) ? result : null;
        }

        /// <summary>
        /// Writes the header and body of the command with the serializer registered for its type.
        /// </summary>
        public void serializeCommand(object objSelf, ChannelBuffer buffer) {
            ICommandSerializer serializer = getSerializerFor<object>(objSelf.GetType());
            if (serializer == null) {
                throw new Exception("Can't find serializer for command: " + objSelf.GetType());
            }
            serializeCommand(serializer, objSelf, buffer);
        }

        public void serializeCommand(ICommandSerializer serializer, object objSelf, ChannelBuffer buffer) {
            serializer.serializeCommand(objSelf, buffer);
        }

        /// <summary>
        /// Reads the body of a command whose header is already read. An unknown id throws; the
        /// serializer's own failure comes back as null.
        /// </summary>
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            ICommandSerializer serializer;
            if (!commandSerializersById.TryGetValue(commandId, out serializer)) {
                throw new Exception("Can't find serializer for command: " + commandId);
            }
            return serializer.deserializeCommand(stream, commandId, length);
        }
    }
}

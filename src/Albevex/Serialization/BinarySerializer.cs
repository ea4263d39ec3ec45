/*
 * Registers and looks up serializers for commands and structures, keyed by type and by numeric id,
 * and reads command headers by delegating to the header utility. The type-keyed getters return
 * null when nothing is registered, while the id-keyed getters throw; each registration is logged.
 */
using System;
using System.IO;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace Albevex.Serialization
{
    public class BinarySerializer : ProtocolSerializer
    {
        private readonly Logger logger;
    
        public BinarySerializer(Logger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Looks up by the T type only; returns null when there is no entry.
        /// </summary>
        public IStructureSerializer getStructureSerializer<T,TO>() {
            Type requestType = typeof(T);
            return structureSerializers.ContainsKey(requestType) 
                ? structureSerializers[requestType] 
                : null;
        }

        /// <summary>
        /// Looks up by the passed structType, which can be either the structure type or its TO
        /// type, because registrations store both.
        /// </summary>
        public IStructureSerializer getStructureTOSerializer<T,TO>(Type structType) {
            return structureSerializers.ContainsKey(structType) 
                ? structureSerializers[structType] 
                : null;
        }

        /// <summary>
        /// Only structures added through addPolymorphicStructureSerializer get an id entry, so a
        /// lookup for any other structure throws here.
        /// </summary>
        public IStructureSerializer getPolymorphicStructureSerializer(short id)
        {
            IStructureSerializer result;

            if(structureSerializersById.TryGetValue(id, out result))
            {
                return result;
            }

            throw new Exception("Can't find serializer for structure: " + id);
        }
        
        public ICommandSerializer getCommandSerializer<T>(Type classType) {
            return commandSerializers.ContainsKey(classType) 
                ? commandSerializers[classType] 
                : null;
        }

        public ICommandSerializer getCommandSerializerById(short id)
        {
            ICommandSerializer result;

            if(commandSerializersById.TryGetValue(id, out result))
            {
                return result;
            }

            throw new Exception("Can't find serializer for command: %d" + id);
        }

        /// <summary>
        /// Returns the packed header: the command id in the upper 32 bits and the length in the
        /// lower 32.
        /// </summary>
        public override long deserializeHeader(ChannelBuffer stream) {
            return BinaryCommandHeaderUtils.readHeader(stream);
        }
    
        public override long deserializeHeader(Stream stream) { 
            return BinaryCommandHeaderUtils.readHeader(stream);
        }

        public override object deserializeStructure(ChannelBuffer stream) {
            throw new Exception("UnsupportedOperationException");
        }

        /// <summary>
        /// Stores the serializer under both typeof(T) and commandId, so both lookups return it.
        /// </summary>
        public void addCommandSerializer<T>(short commandId, ICommandSerializer serializer) {
            Type type = typeof(T);

            logger.info(string.Format("add serializer for command [{0}] with id [{1}]", type, commandId));

            this.commandSerializers[type] = serializer;
            this.commandSerializersById[commandId] = serializer;
        }

        /// <summary>
        /// Registers under the id and under both T and TO, so the id lookup and both type lookups
        /// reach the same serializer.
        /// </summary>
        public void addPolymorphicStructureSerializer<T,TO>(short structId, IStructureSerializer serializer) {
            Type type = typeof(T);
            Type typeTO = typeof(TO);

            logger.info(string.Format("add serializer for polymorphic structure [{0}] with TO [{1}] and id [{2}]", type, typeTO, structId));

            this.structureSerializersById.Add(structId, serializer);
            this.structureSerializers[type] = serializer;
            this.structureSerializers[typeTO] = serializer;
        }
    
        public void addStructureSerializer<T,TO>(IStructureSerializer serializer) {
            Type type = typeof(T);
            Type typeTO = typeof(TO);

            logger.info(string.Format("add serializer for structure [{0}] with TO [{1}]", type, typeTO));

            this.structureSerializers[type] = serializer;
            this.structureSerializers[typeTO] = serializer;
        }
    }
}

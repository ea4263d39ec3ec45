/*
 * Handles Wipe, which has no payload. serializeCommand writes only a header with command id 24 and
 * length 0. deserializeCommand reads nothing from the stream and hands back one Wipe created along
 * with the serializer.
 */
namespace generated.com.albevex.orbix.messages.client {

    using System;
    using Albevex.Common;
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    using ICommandSerializer = Albevex.Serialization.ICommandSerializer;
    using BinaryCommandHeaderUtils = Albevex.Serialization.BinaryCommandHeaderUtils;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using BinarySerializer = Albevex.Serialization.BinarySerializer;
    using NullSerializerStructureSerializer = Albevex.Serialization.NullSerializerStructureSerializer;
    public class WipeBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        /// <summary>
        /// Shared instance returned by every deserializeCommand call, so all deserialized Wipe
        /// commands from this serializer are the same object.
        /// </summary>
        internal Wipe self=new Wipe();
        public  WipeBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            Wipe self=(Wipe)objSelf;
            // The header goes at the current writer index; no slot is reserved because the length,
            // 0, is known up front.
            BinaryCommandHeaderUtils.writeHeader(stream,24,0);
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            try{
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}

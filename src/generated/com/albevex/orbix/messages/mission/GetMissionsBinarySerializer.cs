/*
 * Handles GetMissions, which carries no data. serializeCommand writes only a header with id 111
 * and length 0. deserializeCommand consumes nothing and returns the GetMissions instance held in a
 * field.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using System;
    using Albevex.Common;
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    using ICommandSerializer = Albevex.Serialization.ICommandSerializer;
    using BinaryCommandHeaderUtils = Albevex.Serialization.BinaryCommandHeaderUtils;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using BinarySerializer = Albevex.Serialization.BinarySerializer;
    using NullSerializerStructureSerializer = Albevex.Serialization.NullSerializerStructureSerializer;
    public class GetMissionsBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        /// <summary>
        /// One instance per serializer, returned by every deserializeCommand call; callers receive
        /// the same object each time.
        /// </summary>
        internal GetMissions self=new GetMissions();
        public  GetMissionsBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            GetMissions self=(GetMissions)objSelf;
            // No reserved slot or back-filling is needed, since the length is already known to be
            // zero.
            BinaryCommandHeaderUtils.writeHeader(stream,111,0);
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

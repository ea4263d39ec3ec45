/*
 * Handles ActivateCore, which has no payload. serializeCommand writes only the header, with the
 * constant 28 and length 0, at the current writer index. deserializeCommand reads nothing from the
 * stream.
 */
using System;
using System;
using System.Net.Sockets;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.messages.client;


namespace generated.com.albevex.orbix.messages.client {
    ///<summary>
    ///<p>source:ActivateCore.java</p>
    ///</summary>
    public class ActivateCoreBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        /// <summary>
        /// Created once per serializer and returned by every deserializeCommand call, so every
        /// ActivateCore this serializer decodes is the same object.
        /// </summary>
        private ActivateCore self = new ActivateCore();
        
        public ActivateCoreBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            // The cast only checks the type. With no payload, the header is written directly,
            // without reserving space, since its length, 0, is known up front.
            ActivateCore self = (ActivateCore)objSelf;

            // command should be last member
            // Empty command. No data to serialize.
            BinaryCommandHeaderUtils.writeHeader(stream, 28, 0);
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            // Empty command. No data to deserialize.
            try
            {
                return self;
            }
            catch (Exception e)
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }
            return null;
        }
    }

}

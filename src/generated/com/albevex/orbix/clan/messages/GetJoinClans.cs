/*
 * Carries a request with no fields. Its frame is just a header with command id 98 and a zero body
 * length, and reading it returns a message object without touching the stream.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.clan.messages
{
    public class GetJoinClans : BasicCommand
    {

        public GetJoinClans()
        {
        }

        public override string ToString()
        {
            return "{\"COMMAND\": \"GetJoinClans\"}";
        }
    }

    public class GetJoinClansBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        /// <summary>
        /// Created once in the constructor and returned by every deserializeCommand call, so all
        /// callers share one instance.
        /// </summary>
        private GetJoinClans self;

        public GetJoinClansBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;

            self = new GetJoinClans();
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            GetJoinClans self = (GetJoinClans)objSelf;

            // Writes the header at the current writer position with length 0. No space is reserved
            // first because there is no body to measure.
            BinaryCommandHeaderUtils.writeHeader(stream, 98, 0);
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {

            try
            {

                return self;
            }
            catch (Exception e)
            {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}

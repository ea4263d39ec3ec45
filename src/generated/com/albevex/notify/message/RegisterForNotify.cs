/*
 * Carries a registration id, a platform id and a session key, and converts them to and from a
 * binary frame with command id 200. The two strings are written and read through
 * BinarySerializeUtils, so that helper decides their encoded size. The body length written into
 * the 7-byte header is measured after both strings are written. Reading follows the same order:
 * string, short, string.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.notify.message
{
    public class RegisterForNotify : BasicCommand
    {
        public string registrationId; //String

        /// <summary>
        /// A short here, unlike the byte platform ids in the intercom messages, so it takes two
        /// bytes on the wire.
        /// </summary>
        public short platformId; //short

        public string sessionKey; //String

        public RegisterForNotify()
        {
        }
        #region getter setter

        public string getRegistrationId()
        {
            return registrationId;
        }

        public void setRegistrationId(string registrationId)
        {
            this.registrationId = registrationId;
        }

        public short getPlatformId()
        {
            return platformId;
        }

        public void setPlatformId(short platformId)
        {
            this.platformId = platformId;
        }

        public string getSessionKey()
        {
            return sessionKey;
        }

        public void setSessionKey(string sessionKey)
        {
            this.sessionKey = sessionKey;
        }
        #endregion //end getter setter
        /// <summary>
        /// All three fields go through BinarySerializeUtils.toString, so that helper formats both
        /// the strings and the short.
        /// </summary>
        public override string ToString()
        {
            return "{\"COMMAND\": \"RegisterForNotify\", \"registrationId\": "
                + BinarySerializeUtils.toString(registrationId)
                + ", \"platformId\": "
                + BinarySerializeUtils.toString(platformId)
                + ", \"sessionKey\": "
                + BinarySerializeUtils.toString(sessionKey)
                + "}";
        }
    }

    public class RegisterForNotifyBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public RegisterForNotifyBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            RegisterForNotify self = (RegisterForNotify)objSelf;
            // Frame start; the header goes here once the body size is known.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            // Reserve the header space and begin the body right after it.
            stream.writerIndex(writerIndex + 7);


            BinarySerializeUtils.writeUTF(stream, self.registrationId);

            // The short sits between the two strings, so its position depends on the encoded size
            // of registrationId.
            stream.writeShort(self.platformId);

            BinarySerializeUtils.writeUTF(stream, self.sessionKey);

            // Body size is the two encoded strings plus 2 bytes for platformId.
            int length = stream.writerIndex() - writerIndex - 7;
            // Keep the end, write the header at the frame start, then move back to the end.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 200, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            RegisterForNotify self = new RegisterForNotify();
            stream.markReaderIndex();

            try
            {


                // Order must match the writer: string, two-byte platformId, string.
                self.registrationId = BinarySerializeUtils.readUTF(stream);

                short platformIdExpected;
                platformIdExpected = stream.readShort();
                self.platformId = platformIdExpected;

                self.sessionKey = BinarySerializeUtils.readUTF(stream);

                return self;
            }
            catch (Exception e)
            {
                // A read error is logged along with the partly read message, and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}

/*
 * Carries a notice tied to a platform, profile and request id, and converts it to and from a
 * 13-byte binary body behind a 7-byte header. The serializer reserves the header and writes the
 * byte, int and long fields. It then rewinds to write command id 4007 and the body length. The
 * reader takes the same three fields in that order.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.pvp.model;

namespace generated.com.albevex.intercom.messages
{
    /// <summary>
    /// Field-only message; the accessors just read and assign the public fields.
    /// </summary>
    public class PvpServerStopped : BasicCommand
    {


        public byte platformId; //byte

        public int profileId; //int

        public long requestId; //long

        public PvpServerStopped()
        {
        }
        #region getter setter

        public byte getPlatformId()
        {
            return platformId;
        }

        public void setPlatformId(byte platformId)
        {
            this.platformId = platformId;
        }

        public int getProfileId()
        {
            return profileId;
        }

        public void setProfileId(int profileId)
        {
            this.profileId = profileId;
        }

        public long getRequestId()
        {
            return requestId;
        }

        public void setRequestId(long requestId)
        {
            this.requestId = requestId;
        }
        #endregion //end getter setter
        public override string ToString()
        {
            return "{\"COMMAND\": \"PvpServerStopped\", \"platformId\": "
                + platformId
                + ", \"profileId\": "
                + profileId
                + ", \"requestId\": "
                + requestId
                + "}";
        }
    }

    public class PvpServerStoppedBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public PvpServerStoppedBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }



        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            PvpServerStopped self = (PvpServerStopped)objSelf;
            // Frame start, kept so the header can be written here afterwards.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);


            // Body: platformId 1 byte, profileId 4, requestId 8.
            stream.writeByte(self.platformId);
            stream.writeInt(self.profileId);
            stream.writeLong(self.requestId);

            // Always 13 here, since all three fields are fixed-size.
            int length = stream.writerIndex() - writerIndex - 7;
            // Save the end, write the header at the start, then restore the end so the next frame
            // follows this one.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 4007, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            PvpServerStopped self = new PvpServerStopped();
            stream.markReaderIndex();

            try
            {


                // Same order as the writer. A body shorter than 13 bytes makes a read throw, which
                // the catch turns into null.
                self.platformId = stream.readByte();

                self.profileId = stream.readInt();

                self.requestId = stream.readLong();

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

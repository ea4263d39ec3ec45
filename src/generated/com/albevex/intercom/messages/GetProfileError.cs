/*
 * Carries a profile lookup failure between services and converts it to and from a binary frame.
 * GetProfileError holds the profile, platform, request and battle ids, a short error code and a
 * parameter string. GetProfileErrorBinarySerializer writes those fields after a 7-byte header
 * slot, then rewinds to fill the header with command id 4001 and the body length. Its reader pulls
 * the same fields back in the same order. Both methods must keep that order, because nothing in
 * the body marks where one field ends and the next begins.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.pvp.model;

namespace generated.com.albevex.intercom.messages
{
    /// <summary>
    /// Plain mutable message: the fields are public and each get/set pair only reads or assigns
    /// one, so either form can be used. On the wire profileId comes before platformId.
    /// </summary>
    public class GetProfileError : BasicCommand
    {




        public int profileId; //int

        public byte platformId; //byte

        public long requestId; //long

        /// <summary>
        /// Error code copied unchanged to and from the wire as two bytes; no range is checked here.
        /// </summary>
        public short error; //short

        public long battleId; //long

        public string paramsSet; //String

        public GetProfileError()
        {
        }
        #region getter setter

        public int getProfileId()
        {
            return profileId;
        }

        public void setProfileId(int profileId)
        {
            this.profileId = profileId;
        }

        public byte getPlatformId()
        {
            return platformId;
        }

        public void setPlatformId(byte platformId)
        {
            this.platformId = platformId;
        }

        public long getRequestId()
        {
            return requestId;
        }

        public void setRequestId(long requestId)
        {
            this.requestId = requestId;
        }

        public short getError()
        {
            return error;
        }

        public void setError(short error)
        {
            this.error = error;
        }

        public long getBattleId()
        {
            return battleId;
        }

        public void setBattleId(long battleId)
        {
            this.battleId = battleId;
        }

        public string getParamsSet()
        {
            return paramsSet;
        }

        public void setParamsSet(string paramsSet)
        {
            this.paramsSet = paramsSet;
        }
        #endregion //end getter setter
        /// <summary>
        /// Builds JSON-shaped text for logging. The ids are appended directly, while the error code
        /// and the parameter string go through BinarySerializeUtils.toString.
        /// </summary>
        public override string ToString()
        {
            return "{\"COMMAND\": \"GetProfileError\", \"profileId\": "
                + profileId
                + ", \"platformId\": "
                + platformId
                + ", \"requestId\": "
                + requestId
                + ", \"error\": "
                + BinarySerializeUtils.toString(error)
                + ", \"battleId\": "
                + battleId
                + ", \"paramsSet\": "
                + BinarySerializeUtils.toString(paramsSet)
                + "}";
        }
    }

    public class GetProfileErrorBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public GetProfileErrorBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }



        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            GetProfileError self = (GetProfileError)objSelf;
            // Remember where this frame begins so the header can be written there once the body's
            // size is known.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            // Skip past the 7 reserved header bytes; the body fields are written after them.
            stream.writerIndex(writerIndex + 7);








            stream.writeInt(self.profileId);
            stream.writeByte(self.platformId);
            stream.writeLong(self.requestId);
            stream.writeShort(self.error);
            stream.writeLong(self.battleId);
            BinarySerializeUtils.writeUTF(stream, self.paramsSet);

            // The body size excludes the header. The fixed fields take 4+1+8+2+8 = 23 bytes, so
            // the length is 23 plus whatever writeUTF emitted for paramsSet.
            int length = stream.writerIndex() - writerIndex - 7;
            // Save the end position, jump back to fill the header, then restore the end so later
            // writes append after this frame.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 4001, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            GetProfileError self = new GetProfileError();
            stream.markReaderIndex();

            try
            {





                self.profileId = stream.readInt();



                self.platformId = stream.readByte();



                self.requestId = stream.readLong();



                short errorExpected;
                errorExpected = stream.readShort();
                self.error = errorExpected;



                self.battleId = stream.readLong();



                self.paramsSet = BinarySerializeUtils.readUTF(stream);

                return self;
            }
            catch (Exception e)
            {
                // Any read failure is logged together with the partly filled message, and the
                // caller gets null instead of an exception.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}

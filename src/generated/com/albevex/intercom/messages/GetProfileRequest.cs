/*
 * Carries a request for a player's profile with battle context, and converts it to and from a
 * binary frame. GetProfileRequest holds the platform, profile and request ids, a setBattleState
 * value, a battle id, a battle type and the creator's id. Its serializer writes those seven
 * fixed-size fields after a reserved 7-byte header, then fills the header with command id 4000 and
 * the body length. The reader consumes the same fields in the same order. Every field is
 * fixed-size, so the body is always 33 bytes.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.pvp.model;

namespace generated.com.albevex.intercom.messages
{
    /// <summary>
    /// Field order here differs from GetProfileError, with platformId before profileId. Each
    /// serializer relies on its own order, not on a shared layout.
    /// </summary>
    public class GetProfileRequest : BasicCommand
    {










        public byte platformId; //byte

        public int profileId; //int

        public long requestId; //long

        /// <summary>
        /// Named setBattleState, so its accessors are getSetBattleState and setSetBattleState. It
        /// is a short, not a bool, and goes on the wire as two bytes.
        /// </summary>
        public short setBattleState; //short

        public long battleId; //long

        public short pvpBattleType; //short

        public long battleCreatorPvpId; //long

        public GetProfileRequest()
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

        public short getSetBattleState()
        {
            return setBattleState;
        }

        public void setSetBattleState(short setBattleState)
        {
            this.setBattleState = setBattleState;
        }

        public long getBattleId()
        {
            return battleId;
        }

        public void setBattleId(long battleId)
        {
            this.battleId = battleId;
        }

        public short getPvpBattleType()
        {
            return pvpBattleType;
        }

        public void setPvpBattleType(short pvpBattleType)
        {
            this.pvpBattleType = pvpBattleType;
        }

        public long getBattleCreatorPvpId()
        {
            return battleCreatorPvpId;
        }

        public void setBattleCreatorPvpId(long battleCreatorPvpId)
        {
            this.battleCreatorPvpId = battleCreatorPvpId;
        }
        #endregion //end getter setter
        /// <summary>
        /// JSON-shaped text for logs. The two short fields go through BinarySerializeUtils.toString
        /// and the rest are appended as plain numbers.
        /// </summary>
        public override string ToString()
        {
            return "{\"COMMAND\": \"GetProfileRequest\", \"platformId\": "
                + platformId
                + ", \"profileId\": "
                + profileId
                + ", \"requestId\": "
                + requestId
                + ", \"setBattleState\": "
                + BinarySerializeUtils.toString(setBattleState)
                + ", \"battleId\": "
                + battleId
                + ", \"pvpBattleType\": "
                + BinarySerializeUtils.toString(pvpBattleType)
                + ", \"battleCreatorPvpId\": "
                + battleCreatorPvpId
                + "}";
        }
    }

    public class GetProfileRequestBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public GetProfileRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }



        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            GetProfileRequest self = (GetProfileRequest)objSelf;
            // Start of this frame; the header is written back here once the body length is known.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);




            // Body layout in bytes: platformId 1, profileId 4, requestId 8, setBattleState 2,
            // battleId 8, pvpBattleType 2, battleCreatorPvpId 8.
            stream.writeByte(self.platformId);
            stream.writeInt(self.profileId);
            stream.writeLong(self.requestId);
            stream.writeShort(self.setBattleState);
            stream.writeLong(self.battleId);
            stream.writeShort(self.pvpBattleType);
            stream.writeLong(self.battleCreatorPvpId);

            // For this message the result is 33 = 1+4+8+2+8+2+8, since no field varies in size.
            int length = stream.writerIndex() - writerIndex - 7;
            // Remember the end, rewind to the frame start to write the header, then return to the
            // end so the buffer sits after the complete frame.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 4000, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            GetProfileRequest self = new GetProfileRequest();
            stream.markReaderIndex();

            try
            {




                // Reads must follow the write order exactly. Reading profileId before platformId
                // would misalign every later field.
                self.platformId = stream.readByte();

                self.profileId = stream.readInt();

                self.requestId = stream.readLong();

                short setBattleStateExpected;
                setBattleStateExpected = stream.readShort();
                self.setBattleState = setBattleStateExpected;

                self.battleId = stream.readLong();

                short pvpBattleTypeExpected;
                pvpBattleTypeExpected = stream.readShort();
                self.pvpBattleType = pvpBattleTypeExpected;

                self.battleCreatorPvpId = stream.readLong();

                return self;
            }
            catch (Exception e)
            {
                // On a short or malformed buffer the exception is logged with whatever fields were
                // already set, and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}

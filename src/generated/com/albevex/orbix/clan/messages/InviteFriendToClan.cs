/*
 * Carries one InviteStructure and converts it to and from a binary frame with command id 94. The
 * serializer writes a constant 1 and then the invite through the structure serializer from the
 * injected BinarySerializer. It then back-fills the 7-byte header with the body length. The reader
 * skips those two bytes and delegates the invite to the same structure serializer.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.clan.structures;

namespace generated.com.albevex.orbix.clan.messages
{
    public class InviteFriendToClan : BasicCommand
    {
        /// <summary>
        /// The structure serializer decides its wire size, not this class.
        /// </summary>
        public InviteStructure invite; //InviteStructure

        public InviteFriendToClan()
        {
        }
        #region getter setter

        public InviteStructure getInvite()
        {
            return invite;
        }

        public void setInvite(InviteStructure invite)
        {
            this.invite = invite;
        }
        #endregion //end getter setter
        public override string ToString()
        {
            return "{\"COMMAND\": \"InviteFriendToClan\", \"invite\": "
                + BinarySerializeUtils.toString(invite)
                + "}";
        }
    }

    public class InviteFriendToClanBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public InviteFriendToClanBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            InviteFriendToClan self = (InviteFriendToClan)objSelf;
            // Frame start for the later header write.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);


            // Constant 1 before the invite; the reader skips it without checking.
            stream.writeShort(1);
            serializer.getStructureSerializer<InviteStructure, InviteStructure>().serializeStructure(self.invite, stream);

            // Body length is 2 plus the invite's encoded bytes.
            int length = stream.writerIndex() - writerIndex - 7;
            // Keep the end, write the header at the start, then return to the end.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 94, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            InviteFriendToClan self = new InviteFriendToClan();
            stream.markReaderIndex();

            try
            {

                // read and ignore columns count
                stream.readShort();
                // A wrong type from the structure serializer throws on the cast and ends in the
                // catch below.
                self.invite = (InviteStructure)serializer.getStructureSerializer<InviteStructure, InviteStructure>().deserializeStructureAndConvert(stream);

                return self;
            }
            catch (Exception e)
            {
                // Errors are logged with the partial message and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}

/*
 * Carries a list of ClanTO entries and converts it to and from a binary frame with command id
 * 1098. The body is a two-byte count followed by the entries. Each entry is preceded by a constant
 * 1 and encoded by the structure serializer from the injected BinarySerializer. The 7-byte header
 * is back-filled once the body length is known. The reader uses the count to size a new array and
 * fills it entry by entry.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.clanserver.messages.structures;

namespace generated.com.albevex.orbix.clan.messages
{
    public class GetJoinClansResponse : BasicCommand
    {


        /// <summary>
        /// May be null when sent. It is then written as a count of 0 and comes back as an empty
        /// array, not null.
        /// </summary>
        public ClanTO[] clans; //ClanTO[]

        public GetJoinClansResponse()
        {
        }
        #region getter setter

        public ClanTO[] getClans()
        {
            return clans;
        }

        public void setClans(ClanTO[] clans)
        {
            this.clans = clans;
        }
        #endregion //end getter setter
        public override string ToString()
        {
            return "{\"COMMAND\": \"GetJoinClansResponse\", \"clans\": "
                + BinarySerializeUtils.arrayToString(clans)
                + "}";
        }
    }

    public class GetJoinClansResponseBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public GetJoinClansResponseBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }



        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            GetJoinClansResponse self = (GetJoinClansResponse)objSelf;
            // Frame start for the header written at the end.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);


            // serialize array clans 
            {
                // A null array is treated like an empty one.
                int size = (self.clans != null) ? self.clans.Length : 0;
                // write length of clans
                stream.writeShort((short)(size & 0xffff));
                if (size > 0)
                {
                    for (int i = 0; i < size; i++)
                    {
                        var itemMessageClanTOValue = self.clans[i];
                        // Each entry gets its own constant 1 before it, which the reader skips
                        // once per entry.
                        stream.writeShort(1);
                        serializer.getStructureSerializer<ClanTO, ClanTO>().serializeStructure(itemMessageClanTOValue, stream);
                    }
                }
            }

            // For two entries the body is 2 count bytes, plus 2 bytes and the encoded ClanTO for
            // each entry.
            int length = stream.writerIndex() - writerIndex - 7;
            // Save the end, write the header at the frame start, then restore the end.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 1098, length);
            stream.resetWriterIndex();
        }

        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            GetJoinClansResponse self = new GetJoinClansResponse();
            stream.markReaderIndex();

            try
            {


                // deserialize array clans 
                {
                    // Read as unsigned, so counts up to 65535 come back positive; a count of 0
                    // yields an empty array.
                    int size = stream.readUnsignedShort();
                    // The array is built locally and assigned only after every entry is read. A
                    // failure partway therefore leaves clans null in the logged message.
                    ClanTO[] tempInstance = new ClanTO[size];
                    for (int i = 0; i < size; i++)
                    {
                        // read and ignore columns count
                        stream.readShort();
                        tempInstance[i] = (ClanTO)serializer.getStructureSerializer<ClanTO, ClanTO>().deserializeStructureAndConvert(stream);
                    }
                    self.clans = tempInstance;
                }

                return self;
            }
            catch (Exception e)
            {
                // Logged with the partial message; null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}

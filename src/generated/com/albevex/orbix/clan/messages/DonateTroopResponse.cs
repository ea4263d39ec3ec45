/*
 * Carries a service result code and a GenericAwardStructure, and converts them to and from a
 * binary frame with command id 17123. The serializer writes the two-byte result and a fixed 1. It
 * then writes the award through the structure serializer from the injected BinarySerializer and
 * back-fills the 7-byte header with the body length. The reader takes the result, skips the two
 * bytes before the award, and delegates the award to the same structure serializer.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.messages.structures;

namespace generated.com.albevex.orbix.clan.messages
{
    public class DonateTroopResponse : BasicCommand
    {


        /// <summary>
        /// Result code, passed through unchanged as two bytes.
        /// </summary>
        public short serviceResult; //short

        /// <summary>
        /// The structure serializer decides its encoding, so its size is not fixed here.
        /// </summary>
        public GenericAwardStructure award; //GenericAwardStructure

        public DonateTroopResponse()
        {
        }
        #region getter setter

        public short getServiceResult()
        {
            return serviceResult;
        }

        public void setServiceResult(short serviceResult)
        {
            this.serviceResult = serviceResult;
        }

        public GenericAwardStructure getAward()
        {
            return award;
        }

        public void setAward(GenericAwardStructure award)
        {
            this.award = award;
        }
        #endregion //end getter setter
        public override string ToString()
        {
            return "{\"COMMAND\": \"DonateTroopResponse\", \"serviceResult\": "
                + BinarySerializeUtils.toString(serviceResult)
                + ", \"award\": "
                + BinarySerializeUtils.toString(award)
                + "}";
        }
    }

    public class DonateTroopResponseBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public DonateTroopResponseBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            DonateTroopResponse self = (DonateTroopResponse)objSelf;
            // Frame start for the later header write.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);


            stream.writeShort(self.serviceResult);
            // Constant 1 ahead of the award; the reader skips it without checking.
            stream.writeShort(1);
            serializer.getStructureSerializer<GenericAwardStructure, GenericAwardStructure>().serializeStructure(self.award, stream);

            // Body length is 2 for serviceResult, 2 for the constant, plus the award's encoded
            // bytes.
            int length = stream.writerIndex() - writerIndex - 7;
            // Keep the end, write the header at the start, then return to the end.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 17123, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            DonateTroopResponse self = new DonateTroopResponse();
            stream.markReaderIndex();

            try
            {


                short serviceResultExpected;
                serviceResultExpected = stream.readShort();
                self.serviceResult = serviceResultExpected;

                // read and ignore columns count
                stream.readShort();
                // The cast throws if the structure serializer returns another type, and the catch
                // below turns that into null.
                self.award = (GenericAwardStructure)serializer.getStructureSerializer<GenericAwardStructure, GenericAwardStructure>().deserializeStructureAndConvert(stream);

                return self;
            }
            catch (Exception e)
            {
                // Logs the failure with the partial response; the caller receives null.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}

using System;
using System.Collections;
using System.IO;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace Albevex.Serialization.runtime
{
    /// <summary>
    /// HTTP bodies: a request carries one command; a response carries any number of commands,
    /// each a 7-byte header and its body, back to back.
    /// </summary>
    public class CommandHttpMessageConverter
    {
        private readonly Logger logger;
        private readonly BinarySerializer serializer;

        public CommandHttpMessageConverter(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public byte[] serializeToByteArray(BasicCommand command)
        {
            DynamicChannelBuffer buffer = new DynamicChannelBuffer(100);
            serializer.serializeCommand(command, buffer);
            byte[] bytes = new byte[buffer.writerIndex()];
            Array.Copy(buffer.array(), bytes, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Reads every command in the body, in order. A bad header, a body shorter than its header
        /// says, an unknown id or a body its serializer cannot read throws DeserializationException.
        /// </summary>
        public ArrayList readFromStream(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            ChannelBuffer buffer = new BigEndianHeapChannelBuffer(copy.ToArray());
            ArrayList result = new ArrayList();
            while (buffer.readableBytes() > 0)
            {
                try
                {
                    long header = serializer.deserializeHeader(buffer);
                    short commandId = BinaryCommandHeaderUtils.getCommandIdFrom(header);
                    int length = BinaryCommandHeaderUtils.getCommandLengthFrom(header);
                    if (length > buffer.readableBytes())
                    {
                        throw new EndOfStreamException("command " + commandId + " needs " + length + " bytes, " + buffer.readableBytes() + " left");
                    }
                    int end = buffer.readerIndex() + length;
                    object command = serializer.deserializeCommand(buffer, commandId, length);
                    if (command == null)
                    {
                        throw new Exception("command " + commandId + " could not be read");
                    }
                    buffer.readerIndex(end);
                    result.Add(command);
                }
                catch (Exception e)
                {
                    logger.error("in response body: " + e.Message, e);
                    throw new DeserializationException(e.Message, e);
                }
            }
            return result;
        }
    }
}

/*
 * Holds per-connection state for reading framed commands. This includes a growable channel buffer
 * of received bytes, a fixed byte array, the header fields of the command being read, and copies
 * of the last few receives. pack compacts the channel buffer, and ToString dumps all of this state
 * as hex for diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace ru.albevex.orbix.network.Soket
{
    /// <summary>
    /// Внутреннее состояние логина и чтения
    /// </summary>
    public class ConnectionState
    {
        public const int BufferSize = 1024;
        /// <summary>
        /// rememberReceive keeps only this many of the most recent receives.
        /// </summary>
        private const int receiveHistLimit = 4;
        
        public ChannelBuffer channelBuffer = new DynamicChannelBuffer(BufferSize);
        public byte[] buffer = new byte[BufferSize];

        /// <summary>
        /// commandId and commandLength both start at -1, before any header has been read.
        /// </summary>
        public short commandId = -1;
        public int commandLength = -1;
        
        public bool needReadHeader = true;
        
        public bool logIllegalCommandHeaderExecption = true;

        private readonly IList<byte[]> receiveHist = new List<byte[]>();

        /// <summary>
        /// Упаковать буфер для экономии памяти
        /// </summary>
        public void pack()
        {
            // Bytes before the reader index have already been consumed, and only readableBytes are
            // carried over. For example, writer index 900 and reader index 850 move 50 bytes into
            // a fresh buffer whose reader index is 0.
            ChannelBuffer newDataBuffer = new DynamicChannelBuffer(BufferSize);
            
            int unpreacessedDataLength = channelBuffer.readableBytes();
            if (unpreacessedDataLength > 0)
            {
                byte[] data = new byte[unpreacessedDataLength];
                channelBuffer.readBytes(data);
                newDataBuffer.writeBytes(data);
            }

            channelBuffer = newDataBuffer;
        }

        public void rememberReceive(byte[] buffer, int offset, int count)
        {
            // The slice is copied, so the caller may reuse its buffer afterwards. Array.Copy
            // throws if offset plus count runs past the buffer's end.
            byte[] remember = new byte[count];
            Array.Copy(buffer, offset, remember, 0, count);
            receiveHist.Add(remember);
            // Drops the oldest entries first, keeping at most 4.
            while(receiveHist.Count > receiveHistLimit)
            {
                receiveHist.RemoveAt(0);
            }
        }

        public override string ToString()
        {
            // Renders the fields and every byte array as hex.
            StringBuilder sb = new StringBuilder()
                .Append("commandId=").Append(commandId)
                .Append(", commandLength=").Append(commandLength)
                .Append(", needReadHeader=").Append(needReadHeader)
                .Append(", logIllegalCommandHeaderExecption=").Append(logIllegalCommandHeaderExecption)
                .Append("\nbuffer=").Append(BinarySerializeUtils.arrayToHexString(buffer))
                .Append("\nchannelBuffer={")
                .Append("readerIndex=").Append(channelBuffer.readerIndex())
                .Append(", writerIndex=").Append(channelBuffer.writerIndex());
            
            // getBytes copies from index 0 without moving the reader index or using its mark,
            // so ToString leaves the parsing state unchanged.
            byte[] channelData = new byte[channelBuffer.writerIndex()];
            channelBuffer.getBytes(0, channelData);
            
            sb.Append(", channelData=").Append(BinarySerializeUtils.arrayToHexString(channelData));
            
            sb.Append("\nreceiveHist=[");
            foreach (var b in receiveHist)
            {
                sb.Append("\n\t").Append(BinarySerializeUtils.arrayToHexString(b));
            }
            sb.Append("\n]");
            
            sb.Append("}");
            return sb.ToString();
        }
    }
}

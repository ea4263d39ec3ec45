/*
 * Wraps a big-endian heap buffer and replaces it with a larger one whenever a relative write needs
 * more room than is left. The outer object keeps its own reader and writer indices from the shared
 * base class; the inner buffer is used only through absolute get/set calls, so its own indices
 * play no part. Every write override calls ensureWritableBytes before delegating to the base
 * write, which sets bytes on the current inner buffer and advances the outer writer index.
 */
using System;

namespace Albevex.Ported.Netty
{
    /// <summary>
    /// A dynamic buffer that increases its capacity when necessary.
    /// </summary>
    public class DynamicChannelBuffer: AbstractChannelBuffer
    {
        /// <summary>
        /// The current backing store; ensureWritableBytes replaces it, so references to it or to
        /// its array go stale after the buffer grows.
        /// </summary>
        private BigEndianHeapChannelBuffer buffer;
        
        /// <summary>
        /// Creates a new dynamic buffer.
        /// </summary>
        /// <param name="estimatedLength">the estimated length of the dynamic buffer</param>
        public DynamicChannelBuffer(int estimatedLength)
        {
            // Zero is accepted and starts with an empty store; the first write then grows it,
            // starting from capacity 1.
            if (estimatedLength < 0) {
                throw new ArgumentException("estimatedLength: " + estimatedLength);
            }

            this.buffer = new BigEndianHeapChannelBuffer(estimatedLength);
        }

        /// <summary>
        /// Overrides the base ensureWritableBytes, so a call through an AbstractChannelBuffer
        /// or interface reference grows the buffer as well.
        /// </summary>
        public override void ensureWritableBytes(int minWritableBytes) {
            // Doubles the capacity until writerIndex + minWritableBytes fits. Example: capacity
            // 64, writer index 60 and 10 more bytes needed give a target of 70, so the capacity
            // goes to 128.
            if (minWritableBytes <= writableBytes()) {
                return;
            }

            int newCapacity;
            // An empty store cannot double, so growth starts from 1: capacity 0 needing 5 bytes
            // goes 1, 2, 4, 8.
            if (capacity() == 0) {
                newCapacity = 1;
            } else {
                newCapacity = capacity();
            }

            int minNewCapacity = writerIndex() + minWritableBytes;
            while (newCapacity < minNewCapacity) {
                newCapacity <<= 1;

                // Check if we exceed the maximum value that can be represented by an signed int
                if (newCapacity == 0) {
                    // Doubling from 2^30 first yields a negative int, which still compares below
                    // the target; the next shift yields 0 and ends here.
                    throw new Exception("Maximum size of 2gb exceeded");
                }
            }
            
            BigEndianHeapChannelBuffer newBuffer = new BigEndianHeapChannelBuffer(newCapacity);
            // Copies bytes 0 up to the writer index, so already-read bytes are kept and the outer
            // indices stay valid for the new store.
            newBuffer.writeBytes(buffer, 0, writerIndex());
            buffer = newBuffer;
        }

        public override int capacity() {
            return buffer.capacity();
        }

        /// <summary>
        /// Returns the current inner array; once the buffer grows, a different array is in use.
        /// </summary>
        public byte[] array() {
            return buffer.array();
        }

        public override byte getByte(int index) {
            return buffer.getByte(index);
        }

        public override short getShort(int index) {
            return buffer.getShort(index);
        }

        public override int getInt(int index) {
            return buffer.getInt(index);
        }
        
        public override long getLong(int index) {
            return buffer.getLong(index);
        }
        
        public override void getBytes(int index, byte[] dst, int dstIndex, int length) {
            buffer.getBytes(index, dst, dstIndex, length);
        }
        
        public override void getBytes(int index, ChannelBuffer dst, int dstIndex, int length) {
            buffer.getBytes(index, dst, dstIndex, length);
        }
        
        public override void setByte(int index, int value) {
            buffer.setByte(index, value);
        }
        
        public override void setShort(int index, int value) {
            buffer.setShort(index, value);
        }
        
        public override void setInt(int index, int value) {
            buffer.setInt(index, value);
        }
        
        public override void setLong(int index, long value) {
            buffer.setLong(index, value);
        }
        
        public override void setBytes(int index, byte[] src, int srcIndex, int length) {
            buffer.setBytes(index, src, srcIndex, length);
        }
        
        public override void setBytes(int index, ChannelBuffer src, int srcIndex, int length) {
            buffer.setBytes(index, src, srcIndex, length);
        }
        
        /// <summary>
        /// Grows first, then lets the base method write at the writer index and advance it.
        /// </summary>
        public override void writeByte(int value) {
            ensureWritableBytes(1);
            base.writeByte(value);
        }

        public override void writeShort(int value) {
            ensureWritableBytes(2);
            base.writeShort(value);
        }
        
        public override void writeInt(int value) {
            ensureWritableBytes(4);
            base.writeInt(value);
        }
        
        public override void writeLong(long value) {
            ensureWritableBytes(8);
            base.writeLong(value);
        }
        
        public override void writeBytes(byte[] src, int srcIndex, int length) {
            ensureWritableBytes(length);
            base.writeBytes(src, srcIndex, length);
        }
        
        public override void writeBytes(ChannelBuffer src, int srcIndex, int length) {
            ensureWritableBytes(length);
            base.writeBytes(src, srcIndex, length);
        }
        
        /// <summary>
        /// One growth call covers the whole range, so the per-piece write calls inside
        /// base.writeZero find enough room.
        /// </summary>
        public override void writeZero(int length) {
            ensureWritableBytes(length);
            base.writeZero(length);
        }
        
        public ChannelBuffer copy(int index, int length) {
            // The initial store is replaced at once by an exact copy, so the result's capacity
            // equals length; setIndex makes all of the copied bytes readable.
            DynamicChannelBuffer copiedBuffer = new DynamicChannelBuffer(Math.Max(length, 64));
            copiedBuffer.buffer = buffer.copy(index, length);
            copiedBuffer.setIndex(0, length);
            return copiedBuffer;
        }
    }
}

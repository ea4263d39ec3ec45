/*
 * Backs a buffer with one byte array and provides single-byte access and bulk copies, while
 * subclasses add the multi-byte encodings. Copies to or from another heap buffer go straight
 * between the two arrays with Array.Copy; for any other buffer type, that buffer is asked to do
 * the copy from its side against this array.
 */
using System;

namespace Albevex.Ported.Netty
{
	/// <summary>
	/// A Java heap buffer.
	/// </summary>
	public abstract class HeapChannelBuffer : AbstractChannelBuffer {
		
        /// <summary>
        /// The capacity is fixed at this array's length.
        /// </summary>
        protected byte[] _array;

        protected HeapChannelBuffer(int length)
            : this(new byte[length], 0, 0)
        {
        }

        /// <summary>
        /// Uses the given array without copying it and marks its whole length as readable.
        /// </summary>
        protected HeapChannelBuffer(byte[] array)
            : this(array, 0, array.Length)
        {
        }

        protected HeapChannelBuffer(byte[] array, int readerIndex,
            int writerIndex)
        {
            if (array == null) {
                throw new NullReferenceException("_array");
            }

            // The array must be set before setIndex runs, because setIndex checks the writer index
            // against capacity(), which reads _array.Length.
            this._array = array;
            setIndex(readerIndex, writerIndex);
        }

        public override int capacity() {
            return _array.Length;
        }

        public byte[] array() {
            return _array;
        }

        public override byte getByte(int index) {
            return _array[index];
        }

        public override void getBytes(int index, ChannelBuffer dst, int dstIndex, int length) {
            if (dst is HeapChannelBuffer) {
                getBytes(index, ((HeapChannelBuffer) dst)._array, dstIndex, length);
            } else {
                dst.setBytes(dstIndex, _array, index, length);
            }
        }

        public override void getBytes(int index, byte[] dst, int dstIndex, int length) {
            Array.Copy(_array, index, dst, dstIndex, length);
        }

        public override void setByte(int index, int value) {
            _array[index] = (byte) value;
        }

        public override void setBytes(int index, ChannelBuffer src, int srcIndex, int length) {
            if (src is HeapChannelBuffer) {
                setBytes(index, ((HeapChannelBuffer) src)._array, srcIndex, length);
            } else {
                src.getBytes(srcIndex, _array, index, length);
            }
        }

        public override void setBytes(int index, byte[] src, int srcIndex, int length) {
            Array.Copy(src, srcIndex, _array, index, length);
        }
	}
}

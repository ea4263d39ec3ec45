/*
 * Stores multi-byte values in a heap byte array, most significant byte first, and supplies the
 * short, int and long get/set primitives that the shared buffer logic builds on. Single bytes and
 * bulk copies come from the heap base class, and copy returns an independent buffer over a fresh
 * array.
 */
using System;

namespace Albevex.Ported.Netty
{
    /// <summary>
    /// A big-endian Java heap buffer. 
    /// </summary>
    public class BigEndianHeapChannelBuffer : HeapChannelBuffer 
	{
        /// <summary>
        /// Creates a new heap buffer with a newly allocated Java _array.
        /// </summary>
        /// <param name="length">The length of the new Java _array.</param>
        public BigEndianHeapChannelBuffer(int length): base(length)
        {

        }
        /// <summary>
        /// Creates a new heap buffer with an existing Java _array.
        /// </summary>
        /// <param name="array">The Java _array HeapChannelBuffer</param>
        public BigEndianHeapChannelBuffer(byte[] array): base(array)
        {

        }

        private BigEndianHeapChannelBuffer(byte[] array, int readerIndex, int writerIndex) :
            base(array, readerIndex, writerIndex)
        {

        }

        /// <summary>
        /// Bytes 0x12, 0x34 at index give 0x1234; because of the cast to short, bytes 0xFF, 0xFF
        /// read as -1.
        /// </summary>
        public override short getShort(int index) {
            return (short) (_array[index] << 8 | _array[index + 1] & 0xFF);
        }
        
        /// <summary>
        /// Each byte is masked and shifted into place: bytes 0x01 0x02 0x03 0x04 give 0x01020304,
        /// and a first byte of 0x80 or more yields a negative int.
        /// </summary>
        public override int getInt(int index) {
            return (_array[index] & 0xff) << 24 |
                   (_array[index + 1] & 0xff) << 16 |
                   (_array[index + 2] & 0xff) << 8 |
                   (_array[index + 3] & 0xff);
        }

        /// <summary>
        /// Masking with 0xFFL widens each byte to long before the shift, so shifts of 32 and more
        /// keep their bits.
        /// </summary>
        public override long getLong(int index) {
            return  (_array[index] & 0xFFL) << 56 |
                    (_array[index + 1] & 0xFFL) << 48 |
                    (_array[index + 2] & 0xFFL) << 40 |
                    (_array[index + 3] & 0xFFL) << 32 |
                    (_array[index + 4] & 0xFFL) << 24 |
                    (_array[index + 5] & 0xFFL) << 16 |
                    (_array[index + 6] & 0xFFL) << 8 |
                    (_array[index + 7] & 0xFFL);
        }

        /// <summary>
        /// Stores only the low 16 bits of value, high byte first: 0x1234 writes 0x12, then 0x34.
        /// </summary>
        public override void setShort(int index, int value) {
            _array[index]     	= (byte) (value >> 8);
            _array[index + 1] 	= (byte) value;
        }

        public override void setInt(int index, int value) {
            _array[index]     	= (byte) (value  >> 24);
            _array[index + 1] 	= (byte) (value  >>16);
            _array[index + 2] 	= (byte) (value  >> 8);
            _array[index + 3] 	= (byte) value;
        }

        public override void setLong(int index, long value) {
            _array[index]     	= (byte) (value >> 56);
            _array[index + 1] 	= (byte) (value >> 48);
            _array[index + 2] 	= (byte) (value >> 40);
            _array[index + 3] 	= (byte) (value >> 32);
            _array[index + 4] 	= (byte) (value >> 24);
            _array[index + 5] 	= (byte) (value >> 16);
            _array[index + 6] 	= (byte) (value >>  8);
            _array[index + 7] 	= (byte)  value;
        }

        /// <summary>
        /// Copies length bytes starting at index into a new array, so later writes to either buffer
        /// do not affect the other; the result is readable from 0 to length.
        /// </summary>
        public BigEndianHeapChannelBuffer copy(int index, int length) {
            // The range is checked against the whole backing array, not the readable region.
            if (index < 0 || length < 0 || index + length > _array.Length) {
                throw new IndexOutOfRangeException(
                        "Too many bytes to copy - Need " + (index + length) + ", maximum is " + _array.Length);
            }

            byte[] copiedArray = new byte[length];
            Array.Copy(_array, index, copiedArray, 0, length);
            return new BigEndianHeapChannelBuffer(copiedArray);
        }
	}
}

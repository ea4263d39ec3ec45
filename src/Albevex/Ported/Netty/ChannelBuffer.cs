/*
 * Declares a byte buffer with separate reader and writer indexes. The get and set methods take an
 * explicit index. The read, write and skip methods take none, so they work from the buffer's own
 * reader and writer indexes. Typed accessors cover byte, short, int, long, char, float and double.
 * Mark and reset pairs save and restore an index. Bulk overloads copy to or from byte arrays or
 * other ChannelBuffers.
 */
namespace Albevex.Ported.Netty
{
	public interface ChannelBuffer
	{
		int capacity();

		/// <summary>
		/// Each index getter and setter is a pair of overloaded methods of one name rather than a
		/// property; writerIndex below follows the same pattern.
		/// </summary>
		int readerIndex();

		void readerIndex(int readerIndex);

		int writerIndex();

		void writerIndex(int writerIndex);

		void setIndex(int readerIndex, int writerIndex);

		int readableBytes();

		int writableBytes();

		bool readable();

		bool writable();

		void clear();

		void markReaderIndex();

		void resetReaderIndex();

		void markWriterIndex();

		void resetWriterIndex();

		void discardReadBytes();

		void ensureWritableBytes(int writableBytes);

		byte getByte(int index);

		/// <summary>
		/// Unsigned getters return a wider signed type: an unsigned 16-bit 0xFFFF fits int as
		/// 65535, and an unsigned 32-bit 0xFFFFFFFF fits long as 4294967295.
		/// </summary>
		short getUnsignedByte(int index);

		short getShort(int index);

		int getUnsignedShort(int index);

		int getInt(int index);

		long getUnsignedInt(int index);

		long getLong(int index);

		char getChar(int index);

		float getFloat(int index);

		double getDouble(int index);

		/// <summary>
		/// These ChannelBuffer overloads differ only in whether a destination index and a length
		/// are supplied; the shortest form takes neither.
		/// </summary>
		void getBytes(int index, ChannelBuffer dst);

		void getBytes(int index, ChannelBuffer dst, int length);

		void getBytes(int index, ChannelBuffer dst, int dstIndex, int length);

		void getBytes(int index, byte[] dst);

		void getBytes(int index, byte[] dst, int dstIndex, int length);

		/// <summary>
		/// setByte, setShort and setChar take an int value rather than the narrower type they name.
		/// </summary>
		void setByte(int index, int value);

		void setShort(int index, int value);

		void setInt(int index, int value);

		void setLong(int index, long value);

		void setChar(int index, int value);

		void setFloat(int index, float value);

		void setDouble(int index, double value);

		void setBytes(int index, ChannelBuffer src);

		void setBytes(int index, ChannelBuffer src, int length);

		void setBytes(int index, ChannelBuffer src, int srcIndex, int length);

		void setBytes(int index, byte[] src);

		void setBytes(int index, byte[] src, int srcIndex, int length);

		void setZero(int index, int length);

		/// <summary>
		/// The read methods mirror the get methods without the index argument and draw from the
		/// reader index instead of a caller-given position.
		/// </summary>
		byte readByte();

		short readUnsignedByte();

		short readShort();

		int readUnsignedShort();

		int readInt();

		long readUnsignedInt();

		long readLong();

		char readChar();

		float readFloat();

		double readDouble();

		void readBytes(ChannelBuffer dst);

		void readBytes(ChannelBuffer dst, int length);

		void readBytes(ChannelBuffer dst, int dstIndex, int length);

		void readBytes(byte[] dst);

		void readBytes(byte[] dst, int dstIndex, int length);

		void skipBytes(int length);

		/// <summary>
		/// The write methods mirror the set methods without an index; writeByte, writeShort and
		/// writeChar likewise take an int.
		/// </summary>
		void writeByte(int value);

		void writeShort(int value);

		void writeInt(int value);

		void writeLong(long value);

		void writeChar(int value);

		void writeFloat(float value);

		void writeDouble(double value);

		void writeBytes(ChannelBuffer src);

		void writeBytes(ChannelBuffer src, int length);

		void writeBytes(ChannelBuffer src, int srcIndex, int length);

		void writeBytes(byte[] src);

		void writeBytes(byte[] src, int srcIndex, int length);

		void writeZero(int length);
	}
}

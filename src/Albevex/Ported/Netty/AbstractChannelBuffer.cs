/*
 * Keeps a reader index and a writer index over a fixed-capacity byte store, and builds every
 * relative read, write, transfer and zeroing operation from a small set of absolute get/set
 * primitives that subclasses supply. The readable region is [readerIndex, writerIndex) and the
 * writable region is [writerIndex, capacity()). Each read checks how many bytes are readable,
 * reads at the reader index and then advances it; each write sets bytes at the writer index and
 * then advances it. Transfers between two buffers also move the source's reader index or the
 * destination's writer index, and marks let a caller rewind either index.
 */
using System;
using System.Text;

namespace Albevex.Ported.Netty
{
    /// <summary>
    /// A skeletal implementation of a buffer.
    /// 
    /// Most implementations are may inherit this class, which implements the following: read/write index related
    /// all read/write operations derived from the basic operations
    /// search operations
    /// data conversion operations
    /// </summary>
    public abstract class AbstractChannelBuffer: ChannelBuffer
    {
        /// <summary>
        /// The index setters keep 0 &lt;= _readerIndex &lt;= _writerIndex &lt;= capacity().
        /// </summary>
        private int _readerIndex;
        private int _writerIndex;
        /// <summary>
        /// Saved by markReaderIndex/markWriterIndex and shifted down by discardReadBytes, so a mark
        /// keeps pointing at the same bytes after compaction.
        /// </summary>
        private int _markedReaderIndex;
        private int _markedWriterIndex;

        public abstract int capacity();

        /// <summary>
        /// Subclasses implement the four-argument setBytes/getBytes as (index, other, otherIndex,
        /// length): they copy length bytes between this buffer at index and the other buffer at
        /// otherIndex, and neither buffer's indices change.
        /// </summary>
        public abstract void setBytes(int index, ChannelBuffer src, int length, int i);

        public abstract byte getByte(int index);

        public abstract short getShort(int index);

        public abstract int getInt(int index);
        
        public abstract void getBytes(int index, byte[] dst, int length, int i);
        
        public abstract void getBytes(int index, ChannelBuffer dst, int length, int i);
        
        public abstract void setShort(int index, int value);
        
        public abstract void setBytes(int index, byte[] src, int length, int i);
        
        public abstract void setByte(int index, int value);
        
        public abstract void setInt(int index, int value);
        
        public abstract void setLong(int index, long i);

        public abstract long getLong(int i);

        protected AbstractChannelBuffer()
        {
        }

        public int readerIndex() {
        return _readerIndex;
    }

        /// <summary>
        /// Accepts 0 through the current writer index; to move the reader past the writer, raise
        /// the writer first or use setIndex.
        /// </summary>
        public void readerIndex(int readerIndex) {
        if (readerIndex < 0 || readerIndex > _writerIndex) {
            throw new IndexOutOfRangeException();
        }
        _readerIndex = readerIndex;
    }

        public int writerIndex() {
        return _writerIndex;
    }

        /// <summary>
        /// Accepts values from the current reader index up to capacity(), so the readable byte
        /// count can never go negative.
        /// </summary>
        public void writerIndex(int writerIndex) {
        if (writerIndex < _readerIndex || writerIndex > capacity()) {
            throw new IndexOutOfRangeException("Invalid readerIndex: " + _readerIndex +
                 " - Maximum is " + writerIndex);
            }
        _writerIndex = writerIndex;
    }

        /// <summary>
        /// Checks both values against each other and against capacity in one step, so it allows
        /// moves that the single setters reject in either order, e.g. going from reader 2, writer 4
        /// to reader 6, writer 8.
        /// </summary>
        public void setIndex(int readerIndex, int writerIndex) {
        if (readerIndex < 0 || readerIndex > writerIndex || writerIndex > capacity()) {
            throw new IndexOutOfRangeException("Invalid writerIndex: " + writerIndex + " - Maximum is " + readerIndex + " or " + capacity());
        }
        _readerIndex = readerIndex;
        _writerIndex = writerIndex;
    }

        /// <summary>
        /// Resets the indices only; the stored bytes and both marks are left as they are.
        /// </summary>
        public void clear() {
        _readerIndex = _writerIndex = 0;
    }

        public bool readable() {
        return readableBytes() > 0;
    }

        public bool writable() {
        return writableBytes() > 0;
    }

        public int readableBytes() {
        return _writerIndex - _readerIndex;
    }

        public int writableBytes() {
        return capacity() - _writerIndex;
    }

        public void markReaderIndex() {
        _markedReaderIndex = _readerIndex;
    }

        /// <summary>
        /// Goes through readerIndex(int), so it throws if the mark now lies beyond the current
        /// writer index.
        /// </summary>
        public void resetReaderIndex() {
        readerIndex(_markedReaderIndex);
    }

        public void markWriterIndex()  {
        _markedWriterIndex = _writerIndex;
    }

        /// <summary>
        /// Restores the saved value by direct assignment, so no range check runs here.
        /// </summary>
        public void resetWriterIndex() {
        _writerIndex = _markedWriterIndex;
    }

        /// <summary>
        /// Slides the unread bytes to the front to reuse the consumed space. Example: reader 3,
        /// writer 10 copies the 7 bytes at 3..9 to 0..6 and gives reader 0, writer 7; a reader mark
        /// of 5 becomes 2, while a mark of 1 floors to 0.
        /// </summary>
        public void discardReadBytes() {
        if (_readerIndex == 0) {
            return;
        }

        // Source and destination are this same buffer and the ranges may overlap; the heap
        // implementation uses Array.Copy, which copies overlapping ranges as if through a
        // temporary buffer.
        setBytes(0, this, _readerIndex, _writerIndex - _readerIndex);
        _writerIndex -= _readerIndex;
        _markedReaderIndex = Math.Max(_markedReaderIndex - _readerIndex, 0);
        _markedWriterIndex = Math.Max(_markedWriterIndex - _readerIndex, 0);
        _readerIndex = 0;
    }

        /// <summary>
        /// The base version only checks and throws; DynamicChannelBuffer overrides it to grow the
        /// store instead.
        /// </summary>
        public virtual void ensureWritableBytes(int _writableBytes) {
        if (_writableBytes > writableBytes()) {
            throw new IndexOutOfRangeException(
                 "Writable bytes exceeded: Got " + _writableBytes +
                 ", maximum is " + writableBytes());
        }
    }

        public short getUnsignedByte(int index) {
        return (short) (getByte(index) & 0xFF);
    }

        /// <summary>
        /// The mask undoes sign extension, so a stored 0xFFFF reads as 65535 instead of -1.
        /// </summary>
        public int getUnsignedShort(int index) {
        return getShort(index) & 0xFFFF;
    }

        /// <summary>
        /// A stored int of -1 reads as 4294967295.
        /// </summary>
        public long getUnsignedInt(int index) {
        return getInt(index) & 0xFFFFFFFFL;
    }

        /// <summary>
        /// Takes the 16 bits from getShort as one UTF-16 code unit, so the subclass's byte order
        /// applies.
        /// </summary>
        public char getChar(int index) {
        return (char) getShort(index);
    }

        /// <summary>
        /// Copies the 4 bytes in stored order and reverses them before BitConverter.ToSingle, which
        /// reads in the host's byte order; getDouble goes through getLong instead.
        /// </summary>
        public float getFloat(int index) {
            byte[] a = new byte[4];
            getBytes(index, a);
            Array.Reverse(a);

            return BitConverter.ToSingle(a, 0);
        }

        public double getDouble(int index) {
        return BitConverter.Int64BitsToDouble(getLong(index));
    }

        public void getBytes(int index, byte[] dst) {
        getBytes(index, dst, 0, dst.Length);
    }

        /// <summary>
        /// Fills all of dst's writable space by copying dst.writableBytes() bytes starting at
        /// index.
        /// </summary>
        public void getBytes(int index, ChannelBuffer dst) {
        getBytes(index, dst, dst.writableBytes());
    }

        /// <summary>
        /// Copies into dst at its writer index and advances that index by length; this buffer's
        /// reader index does not move.
        /// </summary>
        public void getBytes(int index, ChannelBuffer dst, int length) {
        if (length > dst.writableBytes()) {
            throw new IndexOutOfRangeException(
                    "Too many bytes to be read: Need " + length + ", maximum is " + dst.writableBytes());
        }

        getBytes(index, dst, dst.writerIndex(), length);
        dst.writerIndex(dst.writerIndex() + length);
    }

        public void setChar(int index, int value) {
        setShort(index, value);
    }

        /// <summary>
        /// Reverses BitConverter's host-order bytes before storing them, mirroring getFloat, so a
        /// value written here reads back the same.
        /// </summary>
        public void setFloat(int index, float value) {
            byte[] a = BitConverter.GetBytes(value);

            Array.Reverse(a);

            setBytes(index, a);
    }

        public void setDouble(int index, double value) {
        setLong(index, BitConverter.DoubleToInt64Bits(value));
    }

        public void setBytes(int index, byte[] src) {
        setBytes(index, src, 0, src.Length);
    }

        public void setBytes(int index, ChannelBuffer src) {
        setBytes(index, src, src.readableBytes());
    }

        /// <summary>
        /// Copies from src starting at its reader index and then advances that index by length;
        /// this buffer's writer index does not move.
        /// </summary>
        public void setBytes(int index, ChannelBuffer src, int length) {
        if (length > src.readableBytes()) {
            throw new IndexOutOfRangeException(
                    "Too many bytes to write: Need " + length + ", maximum is " + src.readableBytes());
        }

        setBytes(index, src, src.readerIndex(), length);
        src.readerIndex(src.readerIndex() + length);
    }

        /// <summary>
        /// Zeroes as many 8-byte blocks as fit with setLong, then the remainder with one setInt
        /// and/or single bytes. Example: length 13 gives nLong 1 and nBytes 5, so one setLong at
        /// index, one setInt at index+8 and one setByte at index+12.
        /// </summary>
        public void setZero(int index, int length) {
        if (length == 0) {
            return;
        }

        if (length < 0) {
            throw new System.ArgumentException(
                    "length must be 0 or greater than 0.");
        }

        int nLong = length >> 3;
        int nBytes = length & 7;

        for (int i = nLong; i > 0; i--) {
            setLong(index, 0);
            index += 8;
        }

        // When exactly 4 bytes remain, this setInt finishes the range, so index does not need to
        // advance.
        if (nBytes == 4) {
            setInt(index, 0);
        } else if (nBytes < 4) {
            for (int i = nBytes; i > 0; i--) {
                setByte(index, 0);
                index++;
            }
        } else {
            setInt(index, 0);
            index += 4;
            for (int i = nBytes - 4; i > 0; i--) {
                setByte(index, 0);
                index++;
            }
        }
    }

        /// <summary>
        /// Checks for one readable byte itself instead of calling checkReadableBytes, then
        /// post-increments the reader index.
        /// </summary>
        public byte readByte() {
        if (_readerIndex == _writerIndex) {
            throw new IndexOutOfRangeException("Readable byte limit exceeded: " + _readerIndex);
        }

        return getByte(_readerIndex++);
    }

        public short readUnsignedByte() {
        return (byte) (readByte() & 0xFF);
    }

        /// <summary>
        /// The index moves only after the check and the read succeed, so a buffer that is too short
        /// leaves the reader index unchanged.
        /// </summary>
        public short readShort() {
        checkReadableBytes(2);
        short v = getShort(_readerIndex);
        _readerIndex += 2;
        return v;
    }

        public int readUnsignedShort() {
        return readShort() & 0xFFFF;
    }

        public int readInt() {
        checkReadableBytes(4);
        int v = getInt(_readerIndex);
        _readerIndex += 4;
        return v;
    }

        public long readUnsignedInt() {
        return readInt() & 0xFFFFFFFFL;
    }

        public long readLong() {
        checkReadableBytes(8);
        long v = getLong(_readerIndex);
        _readerIndex += 8;
        return v;
    }

        public char readChar() {
        return (char) readShort();
    }

        /// <summary>
        /// Reads the 4 bytes through readBytes, which advances the reader index, then reverses them
        /// as getFloat does.
        /// </summary>
        public float readFloat() {
            byte[] a = new byte[4];
            readBytes(a);
            Array.Reverse(a);

            return BitConverter.ToSingle(a, 0);
        }

        public double readDouble() {
        return BitConverter.Int64BitsToDouble(readLong());
    }

        public void readBytes(byte[] dst, int dstIndex, int length) {
        checkReadableBytes(length);
        getBytes(_readerIndex, dst, dstIndex, length);
        _readerIndex += length;
    }

        public void readBytes(byte[] dst) {
        readBytes(dst, 0, dst.Length);
    }

        public void readBytes(ChannelBuffer dst) {
        readBytes(dst, dst.writableBytes());
    }

        /// <summary>
        /// Advances both indices: this buffer's reader index through the three-argument overload,
        /// and dst's writer index here.
        /// </summary>
        public void readBytes(ChannelBuffer dst, int length) {
        if (length > dst.writableBytes()) {
            throw new IndexOutOfRangeException(
                    "Too many bytes to be read: Need " + length + ", maximum is " + dst.writableBytes());
        }

        readBytes(dst, dst.writerIndex(), length);
        dst.writerIndex(dst.writerIndex() + length);
    }

        /// <summary>
        /// Writes into dst at dstIndex without changing dst's writer index.
        /// </summary>
        public void readBytes(ChannelBuffer dst, int dstIndex, int length) {
        checkReadableBytes(length);
        getBytes(_readerIndex, dst, dstIndex, length);
        _readerIndex += length;
    }

        /// <summary>
        /// Moves only the reader index; the skipped bytes stay in the store until discardReadBytes
        /// reclaims them.
        /// </summary>
        public void skipBytes(int length) {
        int newReaderIndex = _readerIndex + length;
        if (newReaderIndex > _writerIndex) {
            throw new IndexOutOfRangeException(
                    "Readable bytes exceeded - Need " + newReaderIndex + ", maximum is " + _writerIndex);
        }

        _readerIndex = newReaderIndex;
    }

        /// <summary>
        /// These relative writes rely on the set primitive for bounds; they are virtual so
        /// DynamicChannelBuffer can call ensureWritableBytes first and then hand off to them.
        /// </summary>
        public virtual void  writeByte(int value) {
        setByte(_writerIndex++, value);
    }

        public virtual void writeShort(int value) {
        setShort(_writerIndex, value);
        _writerIndex += 2;
    }

        public virtual void writeInt(int value) {
        setInt(_writerIndex, value);
        _writerIndex += 4;
    }

        public virtual void writeLong(long value) {
        setLong(_writerIndex, value);
        _writerIndex += 8;
    }

        public void writeChar(int value) {
        writeShort(value);
    }

        /// <summary>
        /// Writes the reversed float bytes through writeBytes, so a subclass override of writeBytes
        /// still handles the call.
        /// </summary>
        public void writeFloat(float value) {
            byte[] a = BitConverter.GetBytes(value);
            Array.Reverse(a);   

            writeBytes(a);
        }

        public void writeDouble(double value) {
        writeLong(BitConverter.DoubleToInt64Bits(value));
    }

        public virtual void writeBytes(byte[] src, int srcIndex, int length) {
        setBytes(_writerIndex, src, srcIndex, length);
        _writerIndex += length;
    }

        public void writeBytes(byte[] src) {
        writeBytes(src, 0, src.Length);
    }

        public void writeBytes(ChannelBuffer src) {
        writeBytes(src, src.readableBytes());
    }

        /// <summary>
        /// Takes bytes from src at its reader index and advances src's reader index; the writeBytes
        /// call advances this buffer's writer index.
        /// </summary>
        public void writeBytes(ChannelBuffer src, int length) {
        if (length > src.readableBytes()) {
            throw new IndexOutOfRangeException(
                    "Too many bytes to write - Need " + length + ", maximum is " + src.readableBytes());
        }

        writeBytes(src, src.readerIndex(), length);
        src.readerIndex(src.readerIndex() + length);
    }

        public virtual void writeBytes(ChannelBuffer src, int srcIndex, int length) {
        setBytes(_writerIndex, src, srcIndex, length);
        _writerIndex += length;
    }

        /// <summary>
        /// Splits the zeros as setZero does but uses the write methods, so each piece advances the
        /// writer index and passes through any subclass override.
        /// </summary>
        public virtual void writeZero(int length) {
        if (length == 0) {
            return;
        }

        if (length < 0) {
            throw new System.ArgumentException(
                    "length must be 0 or greater than 0.");
        }

        int nLong = length >> 3;
        int nBytes = length & 7;
        for (int i = nLong; i > 0; i --) {
            writeLong(0);
        }
        if (nBytes == 4) {
            writeInt(0);
        } else if (nBytes < 4) {
            for (int i = nBytes; i > 0; i --) {
                writeByte((byte) 0);
            }
        } else {
            writeInt(0);
            for (int i = nBytes - 4; i > 0; i --) {
                writeByte((byte) 0);
            }
        }
    }

        /// <summary>
        /// The multi-byte read methods call this before they touch the store; readByte does its own
        /// check.
        /// </summary>
        protected void checkReadableBytes(int minimumReadableBytes) {
        if (readableBytes() < minimumReadableBytes) {
            throw new IndexOutOfRangeException(
                    "Not enough readable bytes - Need " + minimumReadableBytes + ", maximum is " +
                    readableBytes());
        }
    }
}
}

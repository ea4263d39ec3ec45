/*
 * Encodes and decodes a 7-byte command header: one flag byte, a 2-byte command id and a 4-byte
 * length, read and written high byte first. Each of three check bits, E, D and B, is carried
 * either as a bit in the flag byte or as the top bit of the length or the command id, and the
 * writer chooses the placement through a shared static toggle. Readers verify the fixed flag bits
 * and that each check bit appears in exactly one place, strip the carried bits, and pack the id
 * and length into one long.
 */
using System;
using System.IO;
using Albevex.Ported.Netty;

namespace Albevex.Serialization
{
    public class BinaryCommandHeaderUtils
    {
        /// <summary>
        /// Fixed bits that every flag byte must have set; they do not overlap the E, D and B flag
        /// bits, so check1 ignores those.
        /// </summary>
        private  static int CONST_FLAGS = 0x57/*0b01010111*/;
        private static int B_FLAG = 128/*0b10000000 */;
        private static int B_SYNC = 32768 /*0x8000*/;

        private static int D_FLAG = 32/*0b00100000*/;
        private static int D_SYNC = 1073741824 /*0x40000000*/;

        private static int E_FLAG = 8/*0b00001000*/;
        private static int E_SYNC = -2147483648/*0x80000000*/;

        /// <summary>
        /// Flipped three times per written header, once per check bit, so consecutive headers
        /// alternate: the first puts E and B in the flag byte and D in the length, and the next
        /// puts D in the flag byte and E and B in the length and the id.
        /// </summary>
        private static byte switcher;


        //bit mask
        private static short CLEAN_COMMAND_ID = 0x7fff;//short - 15bit + sign bit
        /// <summary>
        /// Keeps 30 bits and removes the two top bits that carry E and D.
        /// </summary>
        private static int CLEAN_LENGTH = 0x3fffffff;//int - 30 bit + 2 * sign bit

        private static int MAX_COMMAND_ID_VALUE = 0x7fff;
        private static int MAX_LENGTH_VALUE = 0x3fffffff;


        public static long readHeader(ChannelBuffer buffer) {
            byte flags = buffer.readByte();
            short rawCommandId = buffer.readShort();
            int rawLength = buffer.readInt();
            return extractHeader(flags, rawCommandId, rawLength);
        }


        public static long readHeader(Stream stream) {
            byte flags =  readByte(stream);
            // Reads the id and the length high byte first; every byte comes through readByte, so a
            // stream that ends mid-header throws EndOfStreamException.
            short rawCommandId = (short) ((readByte(stream) << 8) | (readByte(stream) & 0xff));
            int rawLength = ((readByte(stream) & 0xff) << 24) | ((readByte(stream) & 0xff) << 16) | ((readByte(stream) & 0xff) << 8) | (readByte(stream) & 0xff);
            return extractHeader(flags, rawCommandId, rawLength);
        }

        private static byte readByte(Stream stream) {
            int b = stream.ReadByte();
            if (b == -1) {
                throw new EndOfStreamException();
            }
            return (byte)b;
        }

/**
 * @param flags
 * @param rawCommandId
 * @param rawLength
 * @return header contains commandId in the high bits and length in the low bits
 */

        public static long extractHeader(byte flags, short rawCommandId, int rawLength) {
            // Example: flags 0xDF, id 5 and raw length 0x40000064 pass validation, and the result
            // is 5 << 32 | 100.
            if (validate(flags, rawCommandId, rawLength)) {
                short commandId = (short) (rawCommandId & CLEAN_COMMAND_ID);
                int length = rawLength & CLEAN_LENGTH;
                // The length is non-negative after masking, so the OR leaves the id bits above it
                // intact.
                return (long) commandId << 32 | length;
            }
            else {
                throw new Exception("IllegalCommandHeaderException");
            }
        }
        
        public static short getCommandIdFrom(long header) {
            return (short) (header >> 32);
        }
        
        public static int getCommandLengthFrom(long header) {
            // The cast keeps the low 32 bits, which hold the masked length.
            return (int) header;
        }

        /// <summary>
        /// Accepts ids from 0 through 0x7fff and lengths from 0 through 0x3fffffff, because the top
        /// bits are needed for the check bits.
        /// </summary>
        public static void writeHeader(ChannelBuffer buffer, short commandId, int length) {
            if (checkValues(commandId, length)) {
                buildHeaderInRawsAndWrite(commandId, length, buffer);
            }
            else {
                throw new Exception("IllegalVarValuesException");
            }
        }

        private static bool checkValues(short commandId, int length) {
            return commandId <= MAX_COMMAND_ID_VALUE && commandId >= 0
                                             && length <= MAX_LENGTH_VALUE && length >= 0;
        }

        private static void buildHeaderInRawsAndWrite(short commandId, int length, ChannelBuffer stream) {
            short rawCommandId = commandId;
            int rawLength = length;

            byte flags = (byte)CONST_FLAGS;

            // The first header written uses flags 0x57 | 0x08 | 0x80 = 0xDF and ORs 0x40000000
            // into the length.
            if ((switcher = (byte) (switcher ^ 1)) == 1) {
                flags |= (byte) E_FLAG;//1000b
            }
            else {
                rawLength |= E_SYNC; //10000000000000000000000000000000b
            }

            if ((switcher = (byte) (switcher ^ 1)) == 1) {
                flags |= (byte) D_FLAG;//100000b
            }
            else {
                rawLength |= D_SYNC; //1000000000000000000000000000000b
            }

            if ((switcher = (byte) (switcher ^ 1)) == 1) {
                flags |= (byte) B_FLAG;//10000000b
            }
            else {
                rawCommandId |= (short) B_SYNC;//1000000000000000b
            }

            stream.writeByte(flags);
            stream.writeShort(rawCommandId);
            stream.writeInt(rawLength);
        }

        /// <summary>
        /// Passes only when all fixed flag bits are set and each check bit appears in exactly one
        /// place.
        /// </summary>
        private static bool validate(byte flags, short rawCommandId, int rawLength) {
            return check1(flags) && checkE(flags, rawLength) && checkD(flags, rawLength) && checkB(flags, rawCommandId);
        }

        private static bool check1(byte flags) {
            return (flags & CONST_FLAGS) == CONST_FLAGS;
        }

        private static bool checkE(byte flags, int rawLength) {
            //определяем взведён/спущен флаг E. Еслит биты флаг взведён и бит
            //старшего разряда длины спущен -- выходим. Если флаг спущен, а бит
            //старшего разряда length взведён, также -- выходим.
            return ((flags & E_FLAG) == E_FLAG) != ((rawLength & E_SYNC) == E_SYNC);
        }

        private static bool checkD(byte flags, int rawLength) {
            return ((flags & D_FLAG) == D_FLAG) != ((rawLength & D_SYNC) == D_SYNC);
        }

        private static bool checkB(byte flags, short rawCommandId) {
            return ((flags & B_FLAG) == B_FLAG) != ((rawCommandId & B_SYNC) == B_SYNC);
        }
    }
}

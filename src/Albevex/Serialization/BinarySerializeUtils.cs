/*
 * Writes and reads length-prefixed UTF-8 strings on a channel buffer, checking bounds before the
 * string bytes are taken, and turns arrays and values into readable text. The text helpers treat
 * null arrays as empty, show long arrays only up to a fixed number of items, and quote string
 * values when printing object arrays.
 */
using System;
using System.IO;
using System.Text;
using Albevex.Ported.Netty;
using Object = System.Object;

namespace Albevex.Serialization
{
    public class BinarySerializeUtils
    {
        /// <summary>
        /// The number of items printed before arrayToString stops and reports how many were left
        /// out.
        /// </summary>
        private static int MAX_ARRAY_ITEMS_TO_VIEW = 300;
        
        /// <summary>
        /// Writes a 2-byte length of the UTF-8 bytes followed by the bytes; null and empty strings
        /// both write length 0, so readUTF returns an empty string for either.
        /// </summary>
        public static void writeUTF(ChannelBuffer buffer, string str) {
            if (str == null || str.Length == 0) {
                buffer.writeShort(0);
            }
            else {
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                buffer.writeShort(bytes.Length);
                buffer.writeBytes(bytes);
            }
        }

        public static string readUTF(ChannelBuffer buffer) {
            // The prefix is read as a signed short, so a value of 0x8000 or more arrives negative
            // and checkAvailable rejects it.
            short length = buffer.readShort();

            if (length == 0) {
                return string.Empty;
            }

            // The check runs before allocation, so a length larger than what remains throws
            // EndOfStreamException before any bytes are read.
            checkAvailable(buffer, length);

            byte[] bytes = new byte[length];
            buffer.readBytes(bytes, 0, length);

            return Encoding.UTF8.GetString(bytes);
        }
        
        private static void checkAvailable(ChannelBuffer buffer, int fieldSize) {
            if (fieldSize < 0) {
                throw new IndexOutOfRangeException();
            }
            if (fieldSize > buffer.readableBytes()) {
                throw new EndOfStreamException();
            }
        }
    
    

        public static string arrayToHexString(byte[] array) {
            if (array == null || array.Length == 0) {
                return "<none>";
            }

            StringBuilder buf = new StringBuilder();
            foreach (byte b  in array)
            {
                buf.Append(string.Format("{0:X2} ", b));
            }
        
            return buf.ToString();
        }

        /// <summary>
        /// Null gives "[]", the same as an empty array. Example: 305 items print the first 300
        /// separated by commas, then "...(5 of items omitted)]" directly after the last one.
        /// </summary>
        public static string arrayToString(byte[] arr) {
            if (arr == null) {
                return "[]";
            }

            StringBuilder buffer = new StringBuilder("[");
            int i = 0;

            foreach (byte anArr in arr)
            {
                i++;

                // i counts the current item, so this fires on item 301 and returns at once with
                // its own closing bracket.
                if(i > MAX_ARRAY_ITEMS_TO_VIEW) {
                    buffer.Append("...(" + (arr.Length - MAX_ARRAY_ITEMS_TO_VIEW) + " of items omitted)]");
                    return  buffer.ToString();
                }

                buffer.Append(i == 1 ? "" + anArr : "," + anArr);
            }

            buffer.Append("]");

            return buffer.ToString();
        }

        /// <summary>
        /// Same format and item cap as the byte[] overload.
        /// </summary>
        public static string arrayToString(short[] arr) {
            if (arr == null) {
                return "[]";
            }

            StringBuilder buffer = new StringBuilder("[");
            int i = 0;

            foreach (short anArr in arr)
            {
                i++;

                if (i > MAX_ARRAY_ITEMS_TO_VIEW)
                {
                    buffer.Append("...(" + (arr.Length - MAX_ARRAY_ITEMS_TO_VIEW) + " of items omitted)]");
                    return buffer.ToString();
                }

                buffer.Append(i == 1 ? "" + anArr : "," + anArr);
            }

            buffer.Append("]");

            return buffer.ToString();
        }

        /// <summary>
        /// Same format and item cap as the byte[] overload.
        /// </summary>
        public static string arrayToString(int[] arr) {
            if (arr == null) {
                return "[]";
            }

            StringBuilder buffer = new StringBuilder("[");
            int i = 0;

            foreach (int anArr in arr)
            {
                i++;

                if (i > MAX_ARRAY_ITEMS_TO_VIEW)
                {
                    buffer.Append("...(" + (arr.Length - MAX_ARRAY_ITEMS_TO_VIEW) + " of items omitted)]");
                    return buffer.ToString();
                }

                buffer.Append(i == 1 ? "" + anArr : "," + anArr);
            }

            buffer.Append("]");

            return buffer.ToString();
        }

        /// <summary>
        /// Same format and item cap as the byte[] overload.
        /// </summary>
        public static string arrayToString(long[] arr) {
            if (arr == null) {
                return "[]";
            }

            StringBuilder buffer = new StringBuilder("[");
            int i = 0;
        
            foreach(long anArr in arr)
            {
                i++;

                if (i > MAX_ARRAY_ITEMS_TO_VIEW)
                {
                    buffer.Append("...(" + (arr.Length - MAX_ARRAY_ITEMS_TO_VIEW) + " of items omitted)]");
                    return buffer.ToString();
                }

                buffer.Append(i == 1 ? "" + anArr : "," + anArr);
            }

            buffer.Append("]");

            return buffer.ToString();
        }

        /// <summary>
        /// Like the other overloads, but each element goes through toString, so nulls print as null
        /// and strings are quoted.
        /// </summary>
        public static string arrayToString(Object[] arr) {
            if (arr == null) {
                return "[]";
            }

            StringBuilder buffer = new StringBuilder("[");
            int i = 0;

            foreach (Object anArr in arr)
            {
                i++;

                if (i > MAX_ARRAY_ITEMS_TO_VIEW)
                {
                    buffer.Append("...(" + (arr.Length - MAX_ARRAY_ITEMS_TO_VIEW) + " of items omitted)]");
                    return buffer.ToString();
                }

                buffer.Append(i == 1 ? toString(anArr) : "," + toString(anArr));
            }
            buffer.Append("]");
            
            return buffer.ToString();
        }

        public static string toString(Object v) {
            return v != null ? ("" + wrap(v)) : "null";
        }
        
        /// <summary>
        /// GetType is called on v, so v must not be null; toString checks for null first. Only the
        /// exact string type is quoted, and other values use their ToString through concatenation.
        /// </summary>
        public static string wrap(Object v) {
            return v.GetType() == typeof(string) ? "\"" + ecsape((string)v) + "\"" : "" + v;
        }

        /// <summary>
        /// Returns the text unchanged; wrap places it between quotes.
        /// </summary>
        public static string ecsape(string str) {
            return str;
        }
    }
}

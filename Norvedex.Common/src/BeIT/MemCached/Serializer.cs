/*
 * Turns a value into a byte array plus a SerializedType tag, and turns such a pair back into a
 * value. Serialize tests the value's runtime type in a fixed order. It writes primitives and
 * DateTime with BitConverter or as a single byte, and hands any other object to BinaryFormatter.
 * Byte arrays, strings and formatter output longer than the threshold go through compress, and the
 * tag switches to the matching Compressed kind. DeSerialize picks its decoding from the tag,
 * decompressing first where needed, so the tag must be stored and returned together with the
 * bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;

namespace BeIT.MemCached
{
    internal class Serializer
    {
        public static byte[] Serialize(object value, out SerializedType type, uint compressionThreshold)
        {
            byte[] b;

            if (value is byte[])
            {
                // When the array stays at or under the threshold, the caller's own array is
                // returned, so later changes to it also change the returned bytes.
                b = (byte[])value;
                type = SerializedType.ByteArray;
                // The test is strictly greater than: with a threshold of 100, a 100-byte value
                // stays plain and a 101-byte one is deflated. A threshold of 0 compresses every
                // non-empty value, and uint.MaxValue never compresses.
                if (b.Length > compressionThreshold)
                {
                    b = compress(b);
                    type = SerializedType.CompressedByteArray;
                }
                return b;
            }

            if (value is string)
            {
                b = Encoding.UTF8.GetBytes((string)value);
                type = SerializedType.String;
                if (b.Length > compressionThreshold)
                {
                    b = compress(b);
                    type = SerializedType.CompressedString;
                }
                return b;
            }

            if (value is DateTime)
            {
                // Only Ticks are stored, so DateTimeKind is not carried over and DeSerialize
                // rebuilds the value with Kind Unspecified.
                b = BitConverter.GetBytes(((DateTime)value).Ticks);
                type = SerializedType.Datetime;
                return b;
            }

            if (value is bool)
            {
                b = new byte[1];
                b[0] = (byte)((bool)value ? 1 : 0);
                type = SerializedType.Bool;
                return b;
            }

            if (value is byte)
            {
                b = new byte[1];
                b[0] = (byte)value;
                type = SerializedType.Byte;
                return b;
            }

            if (value is short)
            {
                // BitConverter uses the machine's byte order, so the bytes for short through
                // double decode correctly only on a machine with the same endianness.
                b = BitConverter.GetBytes((short)value);
                type = SerializedType.Short;
                return b;
            }

            if (value is ushort)
            {
                b = BitConverter.GetBytes((ushort)value);
                type = SerializedType.UShort;
                return b;
            }

            if (value is int)
            {
                b = BitConverter.GetBytes((int)value);
                type = SerializedType.Int;
                return b;
            }

            if (value is uint)
            {
                b = BitConverter.GetBytes((uint)value);
                type = SerializedType.UInt;
                return b;
            }

            if (value is long)
            {
                b = BitConverter.GetBytes((long)value);
                type = SerializedType.Long;
                return b;
            }

            if (value is ulong)
            {
                b = BitConverter.GetBytes((ulong)value);
                type = SerializedType.ULong;
                return b;
            }

            if (value is float)
            {
                b = BitConverter.GetBytes((float)value);
                type = SerializedType.Float;
                return b;
            }

            if (value is double)
            {
                b = BitConverter.GetBytes((double)value);
                type = SerializedType.Double;
                return b;
            }

            // Every type not matched above falls through to BinaryFormatter, which requires a
            // serializable object graph. Its output is compressed under the same threshold rule as
            // strings and byte arrays.
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, value);
                b = stream.ToArray();
            }

            type = SerializedType.Object;
            if (b.Length > compressionThreshold)
            {
                b = compress(b);
                type = SerializedType.CompressedObject;
            }
            return b;


        }

        private static byte[] compress(byte[] bytes)
        {
            using (MemoryStream tmp = new MemoryStream())
            {
                // The DeflateStream must be disposed before ToArray so its final block is flushed
                // into tmp. Disposing it also closes tmp, and MemoryStream.ToArray still works on
                // a closed stream.
                using (DeflateStream stream = new DeflateStream(tmp, CompressionMode.Compress, false))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                tmp.Close();
                return tmp.ToArray();
            }
        }

        /// <summary>
        /// Inflates into a second MemoryStream, reading chunks no larger than the compressed input
        /// until Read returns 0. For a 50-byte input that inflates to 400 bytes, the loop writes
        /// pieces of at most 50 bytes until all 400 are collected.
        /// </summary>
        private static byte[] decompress(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes, false), tmp = new MemoryStream())
            {
                using (DeflateStream DecompressionStream = new DeflateStream(stream, CompressionMode.Decompress, false))
                {
                    byte[] buffer = new byte[bytes.Length];
                    int read;
                    while ((read = DecompressionStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        tmp.Write(buffer, 0, read);
                    }
                }
                tmp.Close();
                return tmp.ToArray();
            }
        }

        public static object DeSerialize(byte[] bytes, SerializedType type)
        {
            switch (type)
            {
                case SerializedType.String:
                    return Encoding.UTF8.GetString(bytes);

                case SerializedType.Datetime:
                    return new DateTime(BitConverter.ToInt64(bytes, 0));

                case SerializedType.Bool:
                    // Only a stored 1 reads back as true, matching the 1 or 0 that Serialize
                    // writes; any other byte gives false.
                    return bytes[0] == 1;

                case SerializedType.Byte:
                    return bytes[0];

                case SerializedType.Short:
                    return BitConverter.ToInt16(bytes, 0);

                case SerializedType.UShort:
                    return BitConverter.ToUInt16(bytes, 0);

                case SerializedType.Int:
                    return BitConverter.ToInt32(bytes, 0);

                case SerializedType.UInt:
                    return BitConverter.ToUInt32(bytes, 0);

                case SerializedType.Long:
                    return BitConverter.ToInt64(bytes, 0);

                case SerializedType.ULong:
                    return BitConverter.ToUInt64(bytes, 0);

                case SerializedType.Float:
                    return BitConverter.ToSingle(bytes, 0);

                case SerializedType.Double:
                    return BitConverter.ToDouble(bytes, 0);

                case SerializedType.Object:
                    using (MemoryStream stream = new MemoryStream(bytes))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        return bf.Deserialize(stream);
                    }

                // Compressed kinds are inflated and then decoded again as their plain kind, so
                // CompressedByteArray ends in the default branch and returns the raw inflated
                // bytes.
                case SerializedType.CompressedByteArray:
                    bytes = decompress(bytes);
                    return DeSerialize(bytes, SerializedType.ByteArray);

                case SerializedType.CompressedString:
                    bytes = decompress(bytes);
                    return DeSerialize(bytes, SerializedType.String);

                case SerializedType.CompressedObject:
                    bytes = decompress(bytes);
                    return DeSerialize(bytes, SerializedType.Object);

                // ByteArray, and any tag not listed above, returns the bytes untouched.
                default:
                    return bytes;
            }
        }
    }
}

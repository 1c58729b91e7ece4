/*
 * Packs bytes into the qCompress layout and unpacks them again. CompressData writes four parts in
 * order: the length prefix, a fixed zlib header, the deflate stream and the checksum.
 * DecompressData reads the prefix to size its buffer, then inflates everything from byte 6 on.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace GALRILOR.TestPro.SharedKernel
{
    /// <summary>
    /// Qt's qCompress layout: the uncompressed length as a 4-byte big-endian number, then a zlib
    /// stream (2-byte header, raw deflate data, Adler-32 of the uncompressed data, big-endian).
    /// </summary>
    public class QtCompression : ICompression
    {
        public byte[] CompressData(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                WriteBigEndian(output, (uint)data.Length);
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                // leaveOpen is true because disposing the deflater, which writes its final block,
                // must not close output; the checksum still goes after it.
                using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    deflate.Write(data, 0, data.Length);
                }
                WriteBigEndian(output, Adler32(data));
                return output.ToArray();
            }
        }

        public byte[] DecompressData(byte[] data)
        {
            // Rebuilds the big-endian prefix; for example, the bytes 00 00 01 00 give a buffer of
            // 256 bytes.
            int length = (data[0] << 24) | (data[1] << 16) | (data[2] << 8) | data[3];
            var result = new byte[length];
            // Skip the length and the 2-byte zlib header; the deflate stream ends by itself.
            using (var deflate = new DeflateStream(new MemoryStream(data, 6, data.Length - 6), CompressionMode.Decompress))
            {
                int read = 0;
                while (read < length)
                {
                    // Read may return fewer bytes than asked for, so the loop goes on until the
                    // stated length is filled.
                    int n = deflate.Read(result, read, length - read);
                    if (n == 0)
                        throw new InvalidDataException("Compressed data is shorter than its stated length.");
                    read += n;
                }
            }
            return result;
        }

        private static void WriteBigEndian(Stream stream, uint value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        private static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (byte value in data)
            {
                // 65521 is the largest prime below 65536. For the single byte 97, a and b both
                // become 98, so the result is 0x00620062.
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }
    }
}

/*
 * Reads big-endian primitives, strings and date values from the BinaryReader in Reader, answering
 * the same IRawResultSerializer calls as the little-endian reader. Numeric readers reverse each
 * fixed-size byte group before passing it to BitConverter. Strings swap each UTF-16 byte pair
 * before decoding, and the date readers turn a Julian day number into a calendar date. Reader must
 * be set before any call, and each call advances its stream past the bytes it consumes.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Twilight.Module.Core.TPDFileParsers
{
    public class QtBigEndianSerializer : IRawResultSerializer
    {
        public BinaryReader Reader { get; set; }
        /// <summary>
        /// Reads a Julian day int, a milliseconds-since-midnight int and a time-spec byte, nine
        /// bytes in all. For day 2451545, j is 2483589, da ends at 306, m at 10 and d at 0, which
        /// gives Y 2000, M 1 and D 1. A day of zero or less gives default(DateTime).
        /// </summary>
        public DateTime GetDateTime()
        {
            var julianDay = GetInt();
            var milliSecond = GetInt();
            // Consumed so that the next read starts after this nine-byte record.
            byte timeSpec = Reader.ReadByte();

            /*
             * Refer to http://zh.wikipedia.org/wiki/%E5%84%92%E7%95%B6%E6%97%A5%E6%95%B8
             * This algorithms is implemented in qt/src/tools/qdatetime_p.h
             */

            long  j = (int)(julianDay + 0.5 + 32044);
            long g = j / 146097;
            long dg = j % 146097;
            long c = ((dg / 36524) + 1) * 3 / 4;
            long dc = dg - ((c * 36524));
            long b = dc / 1461;
            long db = (dc % 1461);
            long a = (((db) / 365) + 1) * 3 / 4;
            long da = (db - ((a * 365)));
            // integer number of full years elapsed since March 1, 4801 BC
            long y = (g * 400) + (c * 100) + (b * 4) + a;
            // integer number of full months elapsed since the last March 1
            long m = ((da * 5) + 308) / 153 - 2;
            // number of days elapsed since day 1 of the month
            long d = da - (m + 4) * 153 / 5 + 122;
            long Y = y - 4800 + (m + 2) / 12;
            long M = ((m + 2) % 12) + 1;
            long D = d + 1;

            // Splits the milliseconds into fields by successive subtraction: 45296789 gives 12 h,
            // 34 min, 56 s and 789 ms.
            int h = milliSecond / 3600000;
            int min = (milliSecond - h * 3600000) / 60000;
            int s = (milliSecond - h * 3600000 - min * 60000) / 1000;
            int ms = milliSecond - h * 3600000 - min * 60000 - s * 1000;

            // The arithmetic above runs for every input, but only a positive day reaches the
            // DateTime constructor.
            if (julianDay > 0)
            {
                return new DateTime((int)Y, (int)M, (int)D, h, min, s, ms);
            }
            else
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Uses the same day arithmetic as GetDateTime but reads only the four-byte day, returning
        /// midnight of that date or default(DateTime) for a day of zero or less.
        /// </summary>
        public DateTime GetDate()
        {
            var julianDay = GetInt();

            /*
             * Refer to http://zh.wikipedia.org/wiki/%E5%84%92%E7%95%B6%E6%97%A5%E6%95%B8
             * This algorithms is implemented in qt/src/tools/qdatetime_p.h
             */

            long j = (int)(julianDay + 0.5 + 32044);
            long g = j / 146097;
            long dg = j % 146097;
            long c = ((dg / 36524) + 1) * 3 / 4;
            long dc = dg - ((c * 36524));
            long b = dc / 1461;
            long db = (dc % 1461);
            long a = (((db) / 365) + 1) * 3 / 4;
            long da = (db - ((a * 365)));
            // integer number of full years elapsed since March 1, 4801 BC
            long y = (g * 400) + (c * 100) + (b * 4) + a;
            // integer number of full months elapsed since the last March 1
            long m = ((da * 5) + 308) / 153 - 2;
            // number of days elapsed since day 1 of the month
            long d = da - (m + 4) * 153 / 5 + 122;
            long Y = y - 4800 + (m + 2) / 12;
            long M = ((m + 2) % 12) + 1;
            long D = d + 1;

            if (julianDay > 0)
            {
                return new DateTime((int)Y, (int)M, (int)D);
            }
            else
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Reverses the eight big-endian bytes before BitConverter reads them. Every fixed-size
        /// reader below does the same at its own width; for example, GetInt turns 00 00 00 2A into
        /// 2A 00 00 00 and returns 42. If the stream ends early, ReadBytes returns fewer bytes and
        /// BitConverter throws ArgumentException.
        /// </summary>
        public double GetDouble()
        {
            return BitConverter.ToDouble(Reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        public int GetInt()
        {
            return BitConverter.ToInt32(Reader.ReadBytes(4).Reverse().ToArray(), 0);
        }

        /// <summary>
        /// Reads one byte, and any nonzero value gives true.
        /// </summary>
        public bool GetBool()
        {
            return BitConverter.ToBoolean(Reader.ReadBytes(1), 0);
        }

        /// <summary>
        /// Layout is a uint byte length followed by that many bytes. uint.MaxValue is a marker that
        /// yields string.Empty and reads no further bytes, and a length of 0 also gives an empty
        /// string.
        /// </summary>
        public string GetString()
        {
            uint length = GetUInt();
            if (length != uint.MaxValue)
            {
                var bytes = ReadStringBytes(length);
                // The stream holds big-endian UTF-16.
                // Swap each byte pair before decoding it as little-endian Unicode.
                for (int i = 0; i + 1 < bytes.Length; i+=2)
                {
                    // Swaps the pair in place with three XORs, so 00 41 becomes 41 00. A trailing
                    // odd byte has no partner and is left as is.
                    bytes[i] = (byte)(bytes[i] ^ bytes[i + 1]);
                    bytes[i + 1] = (byte)(bytes[i] ^ bytes[i + 1]);
                    bytes[i] = (byte)(bytes[i] ^ bytes[i + 1]);
                }
                return Encoding.Unicode.GetString(bytes);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// On a seekable stream the count is clamped to the bytes left, so a declared 100 with 40
        /// remaining reads 40. Otherwise the declared length stands, and anything above
        /// int.MaxValue throws InvalidDataException before any read; below that, ReadBytes returns
        /// fewer bytes if the stream ends early.
        /// </summary>
        private byte[] ReadStringBytes(uint length)
        {
            long count = length;
            Stream stream = Reader.BaseStream;
            if (stream.CanSeek)
            {
                count = Math.Min(count, Math.Max(0L, stream.Length - stream.Position));
            }
            if (count > int.MaxValue)
            {
                throw new InvalidDataException("String length exceeds the supported size.");
            }
            return Reader.ReadBytes((int)count);
        }

        public uint GetUInt()
        {
            return BitConverter.ToUInt32(Reader.ReadBytes(4).Reverse().ToArray(), 0);
        }

        public float GetFloat()
        {
            return BitConverter.ToSingle(Reader.ReadBytes(4).Reverse().ToArray(), 0);
        }

        public ulong GetULong()
        {
            return BitConverter.ToUInt64(Reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        public long GetLong()
        {
            return BitConverter.ToInt64(Reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        public ushort GetUShort()
        {
            return BitConverter.ToUInt16(Reader.ReadBytes(2).Reverse().ToArray(), 0);
        }

        public short GetShort()
        {
            return BitConverter.ToInt16(Reader.ReadBytes(2).Reverse().ToArray(), 0);
        }

        /// <summary>
        /// A single byte has no order to reverse.
        /// </summary>
        public byte GetByte()
        {
            return Reader.ReadByte();
        }
    }
}

/*
 * Reads little-endian primitives, strings and date values from the BinaryReader in Reader,
 * answering the same IRawResultSerializer calls as QtBigEndianSerializer. Numeric readers map
 * straight to BinaryReader methods, which read little-endian. Strings are decoded as UTF-16
 * little-endian with no byte swap, and the date readers use the same Julian day arithmetic. Reader
 * must be set before any call.
 */
using System;
using System.Text;
using System.IO;

namespace Twilight.Module.Core.TPDFileParsers
{
    /// <summary>
    /// Deserializer for convert raw data to primitives.
    /// The raw data should be a kind of serialzed data.
    /// </summary>
    public class QtLittleEndianSerializer : IRawResultSerializer
    {
        public System.IO.BinaryReader Reader { get; set; }

        /// <summary>
        /// Same layout and arithmetic as the big-endian reader: a day int, a milliseconds int and a
        /// time-spec byte. Day 2451545 with 45296789 ms gives 2000-01-01 12:34:56.789, and a day of
        /// zero or less gives default(DateTime).
        /// </summary>
        public DateTime GetDateTime()
        {
            var julianDay = GetInt();
            var milliSecond = GetInt();
            // Consumed so that the following field starts after this nine-byte record.
            byte timeSpec = Reader.ReadByte();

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

            int h = milliSecond / 3600000;
            int min = (milliSecond - h * 3600000) / 60000;
            int s = (milliSecond - h * 3600000 - min * 60000) / 1000;
            int ms = milliSecond - h * 3600000 - min * 60000 - s * 1000;

            // Only a positive day reaches the constructor, which takes the date and time fields
            // computed above as they are.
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
        /// Reads only the four-byte day and returns midnight of that date.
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

            // A day is converted only when it lies strictly between 0 and 214748364.70000002;
            // anything else, including zero and negatives, returns default(DateTime).
            if (julianDay > 0 && (julianDay < 214748364.70000002))
            {

                return new DateTime((int)Y, (int)M, (int)D);
            }
            else
            {
                return new DateTime();
            }
        }


        /// <summary>
        /// BinaryReader reads little-endian on any machine, so the numeric readers here need no
        /// byte reversal, and each throws EndOfStreamException if the stream ends first.
        /// </summary>
        public double GetDouble()
        {
            return Reader.ReadDouble();
        }

        public int GetInt()
        {
            return Reader.ReadInt32();
        }

        /// <summary>
        /// ReadBoolean treats any nonzero byte as true.
        /// </summary>
        public bool GetBool()
        {
            return Reader.ReadBoolean();
        }

        /// <summary>
        /// Same length-prefixed layout as the big-endian reader, with the length itself read
        /// little-endian. uint.MaxValue yields string.Empty and consumes nothing more, and
        /// Encoding.Unicode decodes the bytes as UTF-16 little-endian directly.
        /// </summary>
        public string GetString()
        {
            uint length = GetUInt();
            if (length != uint.MaxValue)
            {
                var bytes = ReadStringBytes(length);
                return Encoding.Unicode.GetString(bytes);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// On a seekable stream the count is clamped to the bytes left, so a declared length past
        /// the end reads only what remains. On other streams a length above int.MaxValue throws
        /// InvalidDataException.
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
            return Reader.ReadUInt32();
        }

        public float GetFloat()
        {
            return Reader.ReadSingle();
        }

        public ulong GetULong()
        {
            return Reader.ReadUInt64();
        }

        public long GetLong()
        {
            return Reader.ReadInt64();
        }

        public ushort GetUShort()
        {
            return Reader.ReadUInt16();
        }

        public short GetShort()
        {
            return Reader.ReadInt16();
        }

        public byte GetByte()
        {
            return Reader.ReadByte();
        }
    }
}

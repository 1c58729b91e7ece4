/*
 * Decodes little-endian fields straight from BinaryReader, whose native order already matches. The
 * date arithmetic mirrors the big-endian serializer, but day numbers that fail a guard fall back
 * to new DateTime() instead of being converted.
 */
using System;
using System.IO;
using System.Text;

namespace Twilight.TPDXParser
{
    public class QtLittleEndianSerializerTPDX : IRawResultSerializerTPDX
    {
        public BinaryReader Reader { get; set; }

        public DateTime GetDateTime() //yyyy/mm/dd T hh:mm:ss
        {
            // Reads the same 9-byte layout as the big-endian version, in little-endian order.
            var JulianDate = GetInt();
            var Time = GetInt();   //4 Bytes Int
            var TimePlus = Reader.ReadByte();//1Byte Char  Ignored Now

            //Calculate DateTime
            long j, a, b, c, d, e, f, g, h;
            long day, month, year;

            j = (int)((JulianDate + 0.5) + 32044);
            a = j / 146097;
            b = j % 146097;
            c = ((b / 36524) + 1) * 3 / 4;
            d = b - c * 36524;
            e = (int)(d / 1461);
            f = d % 1461;
            g = (((f / 365) + 1) * 3) / 4;
            h = f - g * 365;
            year = a * 400 + c * 100 + e * 4 + g;
            var m = ((h * 5 + 308) / 153) - 2;
            year = year - 4800 + (m + 2) / 12;
            month = m + 2 - (12 * ((m + 2) / 12)) + 1;
            day = h - ((m + 4) * 153 / 5) + 122 + 1;

            long hr, min, sec, ms;
            hr = Time / 3600000;
            min = (int)((Time - hr * 3600000) / 60000);
            sec = (int)((Time - hr * 3600000 - min * 60000) / 1000);
            ms = Time - hr * 3600000 - min * 60000 - sec * 1000;
            // Only day numbers of 0 or less are guarded, and those return 0001-01-01 at midnight.
            // For positive day numbers, dates before year 1 or times of 24 hours or more still
            // make the constructor throw.
            if (JulianDate > 0)
                return new DateTime((int)year, (int)month, (int)day, (int)hr, (int)min, (int)sec, (int)ms);
            return new DateTime();
        }

        public DateTime GetDate() //yyyy/mm/dd
        {
            var JulianDate = GetInt();

            //Calculate DateTime
            long j, a, b, c, d, e, f, g, h;
            long day, month, year;

            j = (int)((JulianDate + 0.5) + 32044);
            a = j / 146097;
            b = j % 146097;
            c = ((b / 36524) + 1) * 3 / 4;
            d = b - c * 36524;
            e = (int)(d / 1461);
            f = d % 1461;
            g = (((f / 365) + 1) * 3) / 4;
            h = f - g * 365;
            year = a * 400 + c * 100 + e * 4 + g;
            var m = ((h * 5 + 308) / 153) - 2;
            year = year - 4800 + (m + 2) / 12;
            month = m + 2 - (12 * ((m + 2) / 12)) + 1;
            day = h - ((m + 4) * 153 / 5) + 122 + 1;

            // Accepts day numbers strictly between 0 and 214748364.7 and returns new DateTime()
            // for any others. Accepted numbers whose date falls outside years 1–9999 still throw.
            if ((JulianDate > 0) && (JulianDate < 214748364.7))
                return new DateTime((int)year, (int)month, (int)day);
            return new DateTime();
        }

        public double GetDouble()
        {
            return Reader.ReadDouble();
        }

        /// <summary>
        /// All numeric readers rely on BinaryReader's little-endian decoding and throw
        /// EndOfStreamException when the bytes run out.
        /// </summary>
        public int GetInt()
        {
            return Reader.ReadInt32();
        }

        public bool GetBool()
        {
            // ReadBoolean treats any nonzero byte as true.
            return Reader.ReadBoolean();
        }

        public string GetString()
        {
            var length = GetUInt();
            // Length counts bytes, and 0xFFFFFFFF returns empty. The bytes are already UTF-16
            // little-endian, so no pair swapping is needed.
            if (length != 0xFFFFFFFF)
            {
                var strBytes = Reader.ReadBytes((int)length);
                return Encoding.Unicode.GetString(strBytes);
            }
            return string.Empty;
        }
        /// <summary>
        /// The length here is a byte count, so a 5-character string needs 10, and no length prefix
        /// is read.
        /// </summary>
        public string GetString(int length)
        {
            var strBytes = Reader.ReadBytes(length);
            return Encoding.Unicode.GetString(strBytes);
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

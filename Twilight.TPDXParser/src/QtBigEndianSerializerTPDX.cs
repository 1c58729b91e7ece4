/*
 * Decodes big-endian fields from the assigned BinaryReader. Multi-byte numbers are read,
 * byte-reversed and passed to BitConverter. Strings are length-prefixed UTF-16 with each byte pair
 * swapped, and dates are day numbers turned into Gregorian dates by integer arithmetic.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Twilight.TPDXParser
{
    public class QtBigEndianSerializerTPDX : IRawResultSerializerTPDX
    {
        public BinaryReader Reader { get; set; }

        public DateTime GetDateTime() //yyyy/mm/dd T hh:mm:ss
        {
            // The wire layout is 9 bytes: a day number, milliseconds since midnight, and one
            // trailing byte.
            var JulianDate = GetInt(); //4 bytes Int
            var Time = GetInt();   //4 Bytes Int
            var TimePlus = Reader.ReadByte();//1Byte Char  Ignored Now

            //Calculate DateTime
            long j, a, b, c, d, e, f, g, h;
            long day, month, year;

            // Worked example: day number 2451545 gives j 2483589, a 16, c 3, e 24, g 3, h 306 and
            // m 10, which yields year 2000, month 1, day 1.
            j = (int)((JulianDate + 0.5) + 32044);
            a = j / 146097;
            b = j % 146097;
            c = (((b / 36524) + 1) * 3) / 4;
            d = b - c * 36524;
            e = (int)(d / 1461);
            f = d % 1461;
            g = (((f / 365) + 1) * 3) / 4;
            h = f - (g * 365);
            year = a * 400 + c * 100 + e * 4 + g;
            var m = ((h * 5 + 308) / 153) - 2;
            year = year - 4800 + (m + 2) / 12;
            month = m + 2 - (12 * ((m + 2) / 12)) + 1;
            day = h - ((m + 4) * 153 / 5) + 122 + 1;

            long hr, min, sec, ms;
            // Example: 45296789 ms gives 12 h, 34 min, 56 s and 789 ms. A value of 86400000 or
            // more pushes hr past 23, and the DateTime constructor throws.
            hr = Time / 3600000;
            min = (int)((Time - hr * 3600000) / 60000);
            sec = (int)((Time - hr * 3600000 - min * 60000) / 1000);
            ms = (Time - hr * 3600000 - min * 60000 - sec * 1000);
            // There is no range check here, so day numbers whose date falls outside years 1–9999
            // throw ArgumentOutOfRangeException.
            return new DateTime((int)year, (int)month, (int)day, (int)hr, (int)min, (int)sec, (int)ms);
        }
        public DateTime GetDate() //yyyy/mm/dd 
        {
            // Uses the same 4-byte day-number conversion as GetDateTime, with no time part and no
            // trailing byte.
            var JulianDate = GetInt(); //4 bytes Int

            //Calculate DateTime
            long j, a, b, c, d, e, f, g, h;
            long day, month, year;

            j = (int)((JulianDate + 0.5) + 32044D);
            a = j / 146097;
            b = j % 146097;
            c = (((b / 36524) + 1) * 3) / 4;
            d = b - c * 36524;
            e = (int)(d / 1461);
            f = d % 1461;
            g = (((f / 365) + 1) * 3) / 4;
            h = f - (g * 365);
            year = a * 400 + c * 100 + e * 4 + g;
            var m = ((h * 5 + 308) / 153) - 2;
            year = year - 4800 + (m + 2) / 12;
            month = m + 2 - (12 * ((m + 2) / 12)) + 1;
            day = h - ((m + 4) * 153 / 5) + 122 + 1;


            return new DateTime((int)year, (int)month, (int)day);
        }
        public double GetDouble()
        {
            return BitConverter.ToDouble(Reader.ReadBytes(8).Reverse().ToArray(), 0);
        }
        public int GetInt()
        {
            // BitConverter follows the host's byte order, so on little-endian hosts reversing
            // decodes big-endian input: 00 00 01 02 becomes 258. At the end of the stream
            // ReadBytes returns fewer bytes, and BitConverter throws.
            return BitConverter.ToInt32(Reader.ReadBytes(4).Reverse().ToArray(), 0);
        }
        public bool GetBool()
        {
            // Any nonzero byte is true.
            return BitConverter.ToBoolean(Reader.ReadBytes(1), 0);
        }
        public string GetString()
        {
            var length = GetUInt();
            // Length counts bytes, and 0xFFFFFFFF marks a null string, which returns empty without
            // reading further.
            if (length != 0xFFFFFFFF)
            {
                var strBytes = Reader.ReadBytes((int)length);
                // The three XORs swap each byte pair, turning big-endian UTF-16 into
                // Encoding.Unicode order: 00 41 00 42 becomes "AB". An odd length indexes past the
                // array and throws.
                for (int i = 0; i < strBytes.Count(); i += 2)
                {
                    strBytes[i + 0] ^= strBytes[i + 1];
                    strBytes[i + 1] ^= strBytes[i + 0];
                    strBytes[i + 0] ^= strBytes[i + 1];
                }
                return Encoding.Unicode.GetString(strBytes);
            }
            return string.Empty;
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

        public byte GetByte()
        {
            return Reader.ReadByte();
        }


        public string GetString(int length)
        {
            // Fixed-length strings are not supported here; only the length-prefixed GetString
            // works.
            throw new NotSupportedException();
        }
    }
}

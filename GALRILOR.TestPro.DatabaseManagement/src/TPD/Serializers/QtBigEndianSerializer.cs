/*
 * Reads typed values in big-endian byte order from a BinaryReader and implements IQtDataSerializer
 * for reading only. Multi-byte numbers are read as raw bytes, reversed and passed to BitConverter.
 * Strings are length-prefixed UTF-16 that is byte-swapped before decoding, and dates are Julian
 * day numbers converted to Gregorian dates. Every Get call advances the one shared reader, so
 * fields must be read in the exact order they were stored. All Set methods, GetBytes and
 * GetBaseStream throw NotSupportedException.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GALRILOR.TestPro.DatabaseManagement.TPD.Serializers
{
    public class QtBigEndianSerializer : IQtDataSerializer
    {
        /// <summary>
        /// Read cursor for every Get method. The instance takes ownership of it and disposes it in
        /// Dispose.
        /// </summary>
        private readonly BinaryReader _reader;

        public QtBigEndianSerializer(BinaryReader reader)
        {
            _reader = reader;
        }
        
        /// <summary>
        /// Reads nine bytes: an int day number, an int count of milliseconds since midnight, and
        /// one more byte that is consumed to keep the stream aligned but not used.
        /// </summary>
        public DateTime GetDateTime()
        {
            var dt = GetInt();
            var ms = GetInt();
            var tm = _reader.ReadByte();

            // Integer Julian Day Number to Gregorian date conversion. Trace for 2451545:
            // f=2483589, g=16, h=146037, i=3, j=36465, k=24, l=1401, m=3, n=306, Y=6799, y=10,
            // M=12, d=0, giving 2000-01-01.
            var f = (int)(dt + 0.5 + 32044.0);
            var g = f / 146097L;
            var h = f % 146097L;
            var i = (h / 36524L + 1L) * 3L / 4L;
            var j = h - i * 36524L;
            var k = j / 1461L;
            var l = j % 1461L;
            var m = (l / 365L + 1L) * 3L / 4L;
            var n = l - m * 365L;

            var Y = g * 400L + i * 100L + k * 4L + m;
            var y = (n * 5L + 308L) / 153L - 2L;
            var M = y + 2L;
            var d = n - (y + 4L) * 153L / 5L + 122L;
            var year = (int)(Y - 4800L + (M) / 12L);
            var month = (int)((M) % 12L + 1L);
            var day = (int)(d + 1L);

            // Splits the millisecond count by place value, so 45296789 gives 12 hours, 34 minutes,
            // 56 seconds and 789 milliseconds.
            var hours = (int)(ms / 3600000L);
            var minutes = (int)((ms - hours * 3600000) / 60000L);
            var seconds = (int)((ms - hours * 3600000 - minutes * 60000) / 1000L);
            var milliseconds = ms - hours * 3600000 - minutes * 60000 - seconds * 1000;

            // Nothing guards the inputs here. Day number zero maps to year -4713, and that year,
            // or a millisecond count of a full day or more, makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            return new DateTime(year, month, day, hours, minutes, seconds, milliseconds);
        }

        /// <summary>
        /// Uses the same day-number conversion as GetDateTime but reads only the four-byte day
        /// number, with no time fields.
        /// </summary>
        public DateTime GetDate()
        {
            var dt = (int)(GetInt() + 0.5 + 32044.0);
            var g = dt / 146097L;
            var h = dt % 146097L;
            var i = (h / 36524L + 1L) * 3L / 4L;
            var j = h - i * 36524L;
            var k = j / 1461L;
            var l = j % 1461L;
            var m = (l / 365L + 1L) * 3L / 4L;
            var n = l - m * 365L;

            var Y = g * 400L + i * 100L + k * 4L + m;
            var y = (n * 5L + 308L) / 153L - 2L;
            var M = y + 2L;
            var d = n - (y + 4L) * 153L / 5L + 122L;
            var year = (int)(Y - 4800L + (M) / 12L);
            var month = (int)((M) % 12L + 1L);
            var day = (int)(d + 1L);

            return new DateTime(year, month, day);
        }

        public double GetDouble()
        {
            // Reversing the big-endian bytes assumes a little-endian host, because BitConverter
            // reads in host byte order; every multi-byte Get below does the same. At end of stream
            // ReadBytes returns a short array, and BitConverter then throws ArgumentException.
            return BitConverter.ToDouble(_reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        public int GetInt()
        {
            return BitConverter.ToInt32(_reader.ReadBytes(4).Reverse().ToArray(), 0);
        }

        public bool GetBool()
        {
            // Reads one byte, and any nonzero value is true.
            return BitConverter.ToBoolean(_reader.ReadBytes(1), 0);
        }

        public string GetString()
        {
            // A uint byte count comes first, and uint.MaxValue marks a null string that is
            // returned as empty.
            var size = GetUInt();
            if (size != uint.MaxValue)
            {
                var temp = _reader.ReadBytes((int)size);
                // Swaps each byte pair in place with three XORs, turning big-endian code units
                // into the little-endian order that Encoding.Unicode expects. With an odd byte
                // count, the last temp[i + 1] is out of range.
                for (var i = 0; i < temp.Count(); i += 2)
                {
                    temp[i] = (byte)(temp[i] ^ temp[i + 1]);
                    temp[i + 1] = (byte)(temp[i] ^ temp[i + 1]);
                    temp[i] = (byte)(temp[i] ^ temp[i + 1]);
                }

                return Encoding.Unicode.GetString(temp);
            }

            return string.Empty;
        }

        public uint GetUInt()
        {
            return BitConverter.ToUInt32(_reader.ReadBytes(4).Reverse().ToArray(), 0);
        }

        public float GetFloat()
        {
            return BitConverter.ToSingle(_reader.ReadBytes(4).Reverse().ToArray(), 0);
        }

        public ulong GetULong()
        {
            return BitConverter.ToUInt64(_reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        public long GetLong()
        {
            return BitConverter.ToInt64(_reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        public ushort GetUShort()
        {
            return BitConverter.ToUInt16(_reader.ReadBytes(2).Reverse().ToArray(), 0);
        }

        public short GetShort()
        {
            return BitConverter.ToInt16(_reader.ReadBytes(2).Reverse().ToArray(), 0);
        }

        public byte GetByte()
        {
            return _reader.ReadByte();
        }

        public byte[] GetBytes(int size)
        {
            throw new NotSupportedException();
        }

        public Stream GetBaseStream()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Disposes the wrapped reader, which by default also closes its stream.
        /// </summary>
        public void Dispose()
        {
            _reader.Dispose();
        }
        public void SetString(string value)
        {
            throw new NotSupportedException();
        }

        public void SetUInt(uint value)
        {
            throw new NotSupportedException();
        }

        public void SetInt(int value)
        {
            throw new NotSupportedException();
        }

        public void SetUShort(ushort value)
        {
            throw new NotSupportedException();
        }

        public void SetShort(short value)
        {
            throw new NotSupportedException();
        }

        public void SetBool(bool value)
        {
            throw new NotSupportedException();
        }

        public void SetDateTime(DateTime value)
        {
            throw new NotSupportedException();
        }

        public void SetDate(DateTime value)
        {
            throw new NotSupportedException();
        }

        public void SetDouble(double value)
        {
            throw new NotSupportedException();
        }

        public void SetULong(ulong value)
        {
            throw new NotSupportedException();
        }

        public void SetLong(long value)
        {
            throw new NotSupportedException();
        }

        public void SetFloat(float value)
        {
            throw new NotSupportedException();
        }

        public void SetByte(byte value)
        {
            throw new NotSupportedException();
        }

        public void SetBytes(byte[] value)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Reads little-endian values through the BinaryReader's own typed methods and implements
 * IQtDataSerializer for reading only. Dates use the same Julian day to Gregorian conversion as the
 * big-endian reader, but day numbers outside the checked range give default(DateTime) instead of
 * an exception. Strings are length-prefixed UTF-16 decoded without byte swapping. Unlike the
 * big-endian reader, this one exposes raw bytes and the base stream, while all Set methods throw
 * NotSupportedException.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;
using System.IO;
using System.Text;

namespace GALRILOR.TestPro.DatabaseManagement.TPD.Serializers
{
    public class QtLittleEndianSerializer : IQtDataSerializer
    {
        /// <summary>
        /// Owned reader shared by every Get method. Each read advances it, and Dispose disposes it.
        /// </summary>
        private readonly BinaryReader _reader;

        public QtLittleEndianSerializer(BinaryReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// Same layout as the big-endian reader: an int day number, an int count of milliseconds
        /// since midnight, then one byte that is consumed but not used.
        /// </summary>
        public DateTime GetDateTime()
        {
            var dt = GetInt();
            var ms = GetInt();
            var tm = _reader.ReadByte();

            // Converts the day number to year, month and day; 2451545 yields 2000-01-01.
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

            var hours = (int)(ms / 3600000L);
            var minutes = (int)((ms - hours * 3600000) / 60000L);
            var seconds = (int)((ms - hours * 3600000 - minutes * 60000) / 1000L);
            var milliseconds = ms - hours * 3600000 - minutes * 60000 - seconds * 1000;
            // A day number of zero or below returns default(DateTime), 0001-01-01 00:00:00,
            // without calling the constructor. A millisecond count outside one day still makes the
            // constructor throw.
            if (dt > 0)
                return new DateTime(year, month, day, hours, minutes, seconds, milliseconds);

            return new DateTime();
        }

        public DateTime GetDate()
        {

            // The conversion runs for every input, and only the range check below decides whether
            // its result is used.
            var dt = GetInt();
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

            // Day numbers of zero or less, or at or above this bound, return default(DateTime)
            // instead of a converted date.
            if (dt > 0 && dt < 214748364.7)
                return new DateTime(year, month, day);

            return new DateTime();
        }

        public double GetDouble()
        {
            // BinaryReader reads little-endian on any host and throws EndOfStreamException when
            // fewer bytes remain than the type needs.
            return _reader.ReadDouble();
        }

        public int GetInt()
        {
            return _reader.ReadInt32();
        }

        public bool GetBool()
        {
            return _reader.ReadBoolean();
        }

        public string GetString()
        {
            // uint.MaxValue marks a null string and yields empty; any other value is a byte count
            // of little-endian UTF-16 decoded as is. An odd count leaves a trailing byte that
            // Encoding.Unicode turns into a replacement character.
            var size = GetUInt();
            if (size != uint.MaxValue)
            {
                var temp = _reader.ReadBytes((int)size);
                return Encoding.Unicode.GetString(temp);
            }

            return string.Empty;
        }

        public uint GetUInt()
        {
            return _reader.ReadUInt32();
        }

        public float GetFloat()
        {
            return _reader.ReadSingle();
        }

        public ulong GetULong()
        {
            return _reader.ReadUInt64();
        }

        public long GetLong()
        {
            return _reader.ReadInt64();
        }

        public ushort GetUShort()
        {
            return _reader.ReadUInt16();
        }

        public short GetShort()
        {
            return _reader.ReadInt16();
        }

        public byte GetByte()
        {
            return _reader.ReadByte();
        }

        public byte[] GetBytes(int size)
        {
            // Returns fewer than size bytes, without throwing, if the stream ends first.
            return _reader.ReadBytes(size);
        }

        public Stream GetBaseStream()
        {
            // Exposes the stream under the reader; moving its position changes where the next Get
            // reads.
            return _reader.BaseStream;
        }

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

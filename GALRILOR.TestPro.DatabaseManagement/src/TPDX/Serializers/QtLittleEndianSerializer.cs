/*
 * Reads Qt data-stream values in little-endian order from a BinaryReader supplied by the caller,
 * behind the same IQtDataSerializer interface as QtBigEndianSerializer. Numbers come straight from
 * BinaryReader, dates are decoded from Julian day numbers with the Gregorian conversion below, and
 * strings are UTF-16 with a length prefix. Every Set method throws NotSupportedException, so
 * instances only read. Values must be read in the exact order they were written.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class QtLittleEndianSerializer : IQtDataSerializer
    {
        private readonly BinaryReader _reader;

        /**
         * @brief  Data serialzier class for QT platform 
         * @param  [BinaryReader]
         * @retval None
         */
        public QtLittleEndianSerializer(BinaryReader reader)
        {
            // The reader is kept as given, so this class shares its position with the caller, and
            // Dispose disposes it.
            _reader = reader;
        }

        // direct wrapper methods ------------------------------------------------      
       
        public DateTime GetDateTime()
        {

            // The layout is a 4-byte day number, 4 bytes of milliseconds since midnight and one
            // timespec byte, 9 bytes in all, with no leading high-day word.
            var julian_day = GetUInt(); //julian day
            var millis = GetUInt(); //milliseconds
            // The timespec byte is read only to move past it, so the returned DateTime has
            // Unspecified kind.
            var _spec = GetByte(); //timespec

            /* from https://en.wikipedia.org/wiki/Julian_day#Julian_day_number_calculation */

            var julian = julian_day + 0.5;
            // Adding 0.5 and then truncating gives back the same whole day number. For example,
            // 2451545 stays 2451545, which the steps below turn into 1 January 2000.
            var intjulian = (int)julian;
            var j = intjulian + 32044;
            // 146097, 36524, 1461 and 365 are the day counts of a 400-year cycle, a century, a
            // four-year cycle and a year. g, c, b and a count whole cycles, and dg, dc, db and da
            // hold the days left over.
            var g = j / 146097;
            var dg = j % 146097;

            // For 2451545: j is 2483589, g is 16, dg is 146037, c is 3, dc is 36465, b is 24, db
            // is 1401, a is 3 and da is 306.
            var c = (dg / 36524 + 1) * 3 / 4;
            var dc = dg - c * 36524;
            var b = dc / 1461;

            var db = dc % 1461;
            var a = (db / 365 + 1) * 3 / 4;
            var da = db - a * 365;

            /* integer number of full years elapsed since March 1, 4801 BC */
            var y = g * 400 + c * 100 + b * 4 + a;
            /* integer number of full months elapsed since the last March 1 */
            var m = (da * 5 + 308) / 153 - 2;
            /* number of days elapsed since day 1 of the month */
            var d = da - (m + 4) * 153 / 5 + 122;

            // In the example, y is 6799 and m is 10, so year = 6799 - 4800 + 1 = 2000 and month =
            // 12 % 12 + 1 = 1; d is 0, so day is 1.
            var year = y - 4800 + (m + 2) / 12;
            var month = (m + 2) % 12 + 1;
            var day = d + 1;

            // Milliseconds are split by repeated subtraction: 45296789 gives 12 hours, 34 minutes,
            // 56 seconds and 789 ms.
            var hours = (int)millis / 1000 / 60 / 60;
            var minutes = (int)(millis - hours * 60 * 60 * 1000) / 1000 / 60;
            var seconds = (int)(millis - hours * 60 * 60 * 1000 - minutes * 60 * 1000) / 1000;
            var milliseconds = (int)(millis - hours * 60 * 60 * 1000 - minutes * 60 * 1000 - seconds * 1000);

            // A zero day number returns default(DateTime) and the values computed above are
            // discarded. Any other value must decode to a year from 1 to 9999 and fewer than 24
            // hours, or the DateTime constructor throws ArgumentOutOfRangeException.
            if (julian_day > 0)
            {
                return new DateTime(year, month, day, hours, minutes, seconds, milliseconds);
            }
            else
            {
                return new DateTime();
            }
        }

        public DateTime GetDate()
        {
            // Only a 4-byte day number is read, with no time part, so the result falls at
            // midnight.
            var julian_lo = GetUInt(); //julian day


            /* from https://en.wikipedia.org/wiki/Julian_day#Julian_day_number_calculation */
            var julian = julian_lo + 0.5;
            var intjulian = (int)julian;
            var j = intjulian + 32044;
            var g = j / 146097;
            var dg = j % 146097;

            var c = (dg / 36524 + 1) * 3 / 4;
            var dc = dg - c * 36524;
            var b = dc / 1461;

            var db = dc % 1461;
            var a = (db / 365 + 1) * 3 / 4;
            var da = db - a * 365;

            /* integer number of full years elapsed since March 1, 4801 BC */
            var y = g * 400 + c * 100 + b * 4 + a;
            /* integer number of full months elapsed since the last March 1 */
            var m = (da * 5 + 308) / 153 - 2;
            /* number of days elapsed since day 1 of the month */
            var d = da - (m + 4) * 153 / 5 + 122;

            var year = y - 4800 + (m + 2) / 12;
            var month = (m + 2) % 12 + 1;
            var day = d + 1;

            // Only day numbers above 0 and below int.MaxValue / 10 (about 214.7 million) are
            // converted. Zero and larger values, including uint.MaxValue, return
            // default(DateTime). Within that range, a year past 9999 still makes the DateTime
            // constructor throw.
            if (julian_lo > 0 && julian_lo < int.MaxValue / 10.0)
            {
                return new DateTime(year, month, day);
            }
            else
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// BinaryReader always reads little-endian, so these wrappers need no byte reversal.
        /// </summary>
        public double GetDouble()
        {
            return _reader.ReadDouble();
        }

        public int GetInt()
        {
            return _reader.ReadInt32();
        }

        /// <summary>
        /// Reads one byte, and any nonzero value means true.
        /// </summary>
        public bool GetBool()
        {
            return _reader.ReadBoolean();
        }

        /// <summary>
        /// A string is a uint byte count followed by that many bytes. uint.MaxValue marks a null
        /// string, which is returned as empty, so null and empty cannot be told apart here.
        /// </summary>
        public string GetString()
        {
            var count = GetUInt();

            if (count != uint.MaxValue)
            {
                var stream = _reader.BaseStream;
                // A count above int.MaxValue cannot be passed to ReadBytes, and on a seekable
                // stream a count beyond the remaining bytes cannot be read. Both cases throw
                // InvalidDataException instead of allocating, but non-seekable streams skip the
                // second check.
                if (count > int.MaxValue || (stream.CanSeek && count > stream.Length - stream.Position))
                {
                    throw new InvalidDataException("String length exceeds the remaining data");
                }

                // On a non-seekable stream that ends early, ReadBytes returns fewer bytes than
                // count, and the shorter text is decoded.
                var str = _reader.ReadBytes((int)count);
                // Encoding.Unicode is little-endian UTF-16, which matches the stored order, so no
                // byte swap is needed. For example, "AB" arrives as a count of 4 followed by 41 00
                // 42 00.
                return Encoding.Unicode.GetString(str);
            }
            else
            {
                // Null string
                return string.Empty;
            }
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

        /// <summary>
        /// Dispose everything
        /// </summary>
        public void Dispose()
        {
            // Disposing the BinaryReader also closes its base stream unless the reader was created
            // with leaveOpen, so the caller's stream cannot be used afterwards.
            _reader.Dispose();
        }

        public byte[] GetBytes(int size)
        {
            return _reader.ReadBytes(size);
        }
        /// <summary>
        /// Returns the reader's own stream, so seeking it also moves this serializer's read
        /// position.
        /// </summary>
        public Stream GetBaseStream()
        {
            return _reader.BaseStream;
        }

        /// <summary>
        /// Writing is not available: this and every other Set method throws NotSupportedException.
        /// </summary>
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

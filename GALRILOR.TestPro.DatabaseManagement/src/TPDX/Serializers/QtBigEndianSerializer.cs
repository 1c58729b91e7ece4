using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{

    /// <summary>  
    /// The datatype serializer base on Qt stream serialization.  
    /// </summary> 
    /// <see cref="https://doc.qt.io/qt-5/qdatastream.html"/>
    public class QtBigEndianSerializer : IQtDataSerializer
    {
        /// <summary>
        /// Reader and writer wrap the same MemoryStream, so they share one position. Reads and
        /// writes on one instance move that single cursor.
        /// </summary>
        private readonly BinaryReader _reader;
        private readonly BinaryWriter _writer;
        private readonly MemoryStream _memoryStream;

        /**
         * @brief  Data serialzier class for QT platform 
         * @param  [MemoryStream]
         * @retval None
         */
        public QtBigEndianSerializer(MemoryStream memory)
        {
            // From here on this instance owns the stream, and Dispose closes it.
            // MemoryStream.ToArray still works after that, and the block serializers rely on it.
            _memoryStream = memory;
            _reader = new BinaryReader(_memoryStream);
            _writer = new BinaryWriter(_memoryStream);

        }

        /**
       * @brief  Get a Qdatetime 
       * @param  
       * @retval [DateTime] value
       */
        public DateTime GetDateTime()
        {
            // A QDateTime takes 13 bytes here: two uint halves of the day number, a uint of
            // milliseconds since midnight and a one-byte time spec. Only the low half is used. The
            // time spec is read only to keep the position in step.
            var _ = GetUInt(); // julian day hi unused
            var julian_day = GetUInt(); //julian day
            var millis = GetUInt(); //milliseconds
            var _spec = GetByte(); //timespec

            /* from https://en.wikipedia.org/wiki/Julian_day#Julian_day_number_calculation */
            var julian = julian_day + 0.5;
            // Adding 0.5 and truncating leaves a whole day number unchanged. Example: 2451545
            // gives g=16, c=3, b=24, a=3, m=10, d=0, which is year 2000, month 1, day 1.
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

            // Example: 3723004 ms splits into 1 h, 2 min, 3 s and 4 ms. A count of 86400000 or
            // more gives 24 hours, and the DateTime constructor rejects that with
            // ArgumentOutOfRangeException.
            var hours = (int)millis / 1000 / 60 / 60;
            var minutes = (int)(millis - hours * 60 * 60 * 1000) / 1000 / 60;
            var seconds = (int)(millis - hours * 60 * 60 * 1000 - minutes * 60 * 1000) / 1000;
            var milliseconds = (int)(millis - hours * 60 * 60 * 1000 - minutes * 60 * 1000 - seconds * 1000);

            // Day number 0 maps to default(DateTime), and the arithmetic above does no harm for
            // it. The result's Kind is always Unspecified.
            if (julian_day > 0)
            {
                return new DateTime(year, month, day, hours, minutes, seconds, milliseconds);
            }
            else
            {
                return new DateTime();
            }
        }

        /**
        * @brief  Get a QDate 
        * @param  
        * @retval [DateTime] value
        */
        public DateTime GetDate()
        {
            // A QDate takes 8 bytes, the high and low uint halves of the day number. Only the low
            // half is used.
            var julian_hi = GetUInt(); //julian day hi unused
            var julian_lo = GetUInt(); //julian day

            // Zero returns default(DateTime) before the conversion runs.
            if (julian_lo == 0)
            {
                return new DateTime();
            };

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

            return new DateTime(year, month, day);
        }

        /**
        * @brief  Get double read Big endian 
        * @param  
        * @retval double value
        */
        public double GetDouble()
        {
            // The reversal turns the stream's big-endian bytes into the little-endian order
            // BitConverter expects on x86 and x64 hosts. If fewer than 8 bytes remain, ReadBytes
            // returns a short array and BitConverter throws ArgumentException rather than
            // EndOfStreamException.
            return BitConverter.ToDouble(_reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        /**
        * @brief  Get int read Big endian 
        * @param  
        * @retval int value
        */
        public int GetInt()
        {
            return BitConverter.ToInt32(_reader.ReadBytes(4).Reverse().ToArray(), 0);
        }


        /**
        * @brief  Get bool read Big endian 
        * @param  
        * @retval bool value
        */
        public bool GetBool()
        {
            // Reads one byte, and any nonzero value reads as true.
            return BitConverter.ToBoolean(_reader.ReadBytes(1), 0);
        }

        /**
        * @brief  Get string read Big endian 
        * @param  
        * @retval string value
        */
        public string GetString()
        {
            // The length prefix counts bytes, not characters.
            var count = GetUInt();

            // 0xFFFFFFFF marks a null string. Null and empty both come back as string.Empty, so
            // callers cannot tell them apart.
            if (count != uint.MaxValue)
            {
                // This is checked before allocating. A MemoryStream never exceeds int.MaxValue
                // bytes, so passing the check also keeps the int cast below in range.
                if (count > _memoryStream.Length - _memoryStream.Position)
                {
                    throw new InvalidDataException("String length exceeds the remaining data");
                }

                var str = _reader.ReadBytes((int)count);

                // The three XORs swap each byte pair in place, turning UTF-16 big-endian into the
                // little-endian form Encoding.Unicode decodes; 00 41 becomes 41 00, "A". An odd
                // byte count makes str[i + 1] run past the end and throw IndexOutOfRangeException.
                for (int i = 0; i < str.Count(); i = i + 2)
                {
                    str[i] = (byte)(str[i] ^ str[i + 1]);
                    str[i + 1] = (byte)(str[i] ^ str[i + 1]);
                    str[i] = (byte)(str[i] ^ str[i + 1]);
                }

                return Encoding.Unicode.GetString(str);
            }
            else
            {
                // Null string
                return string.Empty;
            }
        }

        /**
        * @brief  Get uint read Big endian 
        * @param  
        * @retval uint value
        */
        public uint GetUInt()
        {
            return BitConverter.ToUInt32(_reader.ReadBytes(4).Reverse().ToArray(), 0);
        }


        /**
        * @brief  Get float read Big endian 
        * @param  
        * @retval float value
        */
        public float GetFloat()
        {
            return BitConverter.ToSingle(_reader.ReadBytes(4).Reverse().ToArray(), 0);
        }

        /**
        * @brief  Get ulong read Big endian 
        * @param  
        * @retval ulong value
        */
        public ulong GetULong()
        {
            return BitConverter.ToUInt64(_reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        /**
        * @brief  Get long read Big endian 
        * @param  
        * @retval long value
        */
        public long GetLong()
        {
            return BitConverter.ToInt64(_reader.ReadBytes(8).Reverse().ToArray(), 0);
        }

        /**
        * @brief  Get ushort read Big endian 
        * @param  
        * @retval ushort value
        */
        public ushort GetUShort()
        {
            return BitConverter.ToUInt16(_reader.ReadBytes(2).Reverse().ToArray(), 0);
        }

        /**
        * @brief  Get short read Big endian 
        * @param  
        * @retval short value
        */
        public short GetShort()
        {
            return BitConverter.ToInt16(_reader.ReadBytes(2).Reverse().ToArray(), 0);
        }

        /**
        * @brief  Get byte
        * @param  
        * @retval byte value
        */
        public byte GetByte()
        {
            return _reader.ReadByte();
        }

        /**
        * @brief  Get a fix length byte array
        * @param  size
        * @retval byte array value
        */
        public byte[] GetBytes(int size)
        {
            return _reader.ReadBytes(size);
        }


        /**
        * @brief  Get base stream
        * @param  
        * @retval stream value
        */
        public Stream GetBaseStream()
        {
            return _memoryStream;
        }

        /**
         * @brief  Dispose everything 
         * @param  None
         * @retval None
         */
        public void Dispose()
        {
            // Disposing the reader closes the shared stream. The writer then closes it a second
            // time, which is a no-op for MemoryStream.
            _reader.Dispose();
            _writer.Dispose();
        }

        #region Set Methods

        /**
         * @brief  Set a Qstring
         * @param  Qstring value
         * @retval None
         */
        public void SetString(string value)
        {
            // Null and empty are both written as 0xFFFFFFFF, so an empty string does not
            // round-trip as a separate value.
            if (string.IsNullOrEmpty(value))
            {
                SetUInt(uint.MaxValue);
                return;
            }
            
            // Encoding.Unicode.GetBytes emits no BOM and two bytes per UTF-16 code unit, so Length
            // * 2 is the exact byte count. "AB" writes 00000004, then 00 41 00 42.
            SetUInt((uint)(value.Length * 2));
            var str = Encoding.Unicode.GetBytes(value);

            //Qt uses Byte order instead of OS byte order
            //Convert little endian to Big endian (Convert swap nibbles)
            for (int i = 0; i < str.Count(); i = i + 2)
            {
                str[i] = (byte)(str[i] ^ str[i + 1]);
                str[i + 1] = (byte)(str[i] ^ str[i + 1]);
                str[i] = (byte)(str[i] ^ str[i + 1]);
            }

            _writer.Write(str);
        }

        /**
       * @brief  Set a uint Big endian
       * @param  uint value
       * @retval None
       */
        public void SetUInt(uint value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
       * @brief  Set a int Big endian
       * @param  int value
       * @retval None
       */
        public void SetInt(int value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
     * @brief  Set a ushort Big endian
     * @param  ushort value
     * @retval None
     */
        public void SetUShort(ushort value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
   * @brief  Set a short Big endian
   * @param  short value
   * @retval None
   */
        public void SetShort(short value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
   * @brief  Set a bool Big endian
   * @param  bool value
   * @retval None
   */
        public void SetBool(bool value)
        {
            // BitConverter gives one byte, 1 or 0, so the reversal has no effect.
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
         * @brief  Set a DateTime Big endian
         * @param  DateTime value
         * @retval None
         */
        public void SetDateTime(DateTime value)
        {
            // Mirrors GetDateTime: a zero high half, the day number, milliseconds since midnight
            // (always below 86400000, so it fits a uint) and a zero time spec. Sub-millisecond
            // ticks and DateTime.Kind are not stored.
            SetUInt(0);
            SetUInt((uint)ConvertToJulian(value));
            SetUInt((uint)value.TimeOfDay.TotalMilliseconds);
            SetByte(0);
        }

        /**
         * @brief  Set a date Big endian
         * @param  DateTime value
         * @retval None
         */
        public void SetDate(DateTime value)
        {
            // Mirrors GetDate with a zero high half, then the day number. The time of day is
            // dropped.
            SetUInt(0);
            SetUInt((uint)ConvertToJulian(value));
        }

        /**
         * @brief  Convert a DateTime to Julian complient 
         * @param  DateTime value
         * @retval long
         */
        private long ConvertToJulian(DateTime Date)
        {

            int month = Date.Month;
            int day = Date.Day;
            int year = Date.Year;

            // January and February count as months 13 and 14 of the previous year, so a leap day
            // falls at the end of the counted year.
            if (month < 3)
            {
                month += 12;
                year -= 1;
            }

            // Example: 2000-01-01 becomes month 13 of 1999, and 1 + 306 + 729635 + 499 - 19 + 4 +
            // 1721119 = 2451545. GetDateTime turns that value back into the same date.
            var jdn = day + (153 * month - 457) / 5 + 365 * year + (year / 4) - (year / 100) + (year / 400) + 1721119;
            return jdn;

        }

        /**
         * @brief  Set a Double value Big endian 
         * @param  Double value
         * @retval None
         */
        public void SetDouble(double value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
         * @brief  Set a Ulong value Big endian 
         * @param  Ulong value
         * @retval None
         */
        public void SetULong(ulong value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
         * @brief  Set a Long value Big endian 
         * @param  long value
         * @retval None
         */
        public void SetLong(long value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
         * @brief  Set a float value Big endian 
         * @param  float value
         * @retval None
         */
        public void SetFloat(float value)
        {
            var bytes = BitConverter.GetBytes(value);
            _writer.Write(bytes.Reverse().ToArray());
        }

        /**
         * @brief  Set a byte value 
         * @param  byte value
         * @retval None
         */
        public void SetByte(byte value)
        {
            _writer.Write(value);
        }

        /**
         * @brief  Set a stream of bytes 
         * @param  byte value
         * @retval None
         */
        public void SetBytes(byte[] value)
        {
            _writer.Write(value);
        }
        #endregion
    }
}

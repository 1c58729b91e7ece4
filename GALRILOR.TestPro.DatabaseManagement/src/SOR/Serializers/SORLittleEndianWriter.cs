/*
 * Writes SOR values through a BinaryWriter in little-endian order, matching SORLittleEndianReader
 * field by field.
 */
using System;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Serializers
{
    public class SORLittleEndianWriter : ISORDataWriter, IDisposable
    {
        readonly BinaryWriter _writer;

        public SORLittleEndianWriter(BinaryWriter writer)
        {
            _writer = writer;
        }

        public void Dispose()
        {
            _writer.Dispose();
        }

        /// <summary>
        /// Writes the characters and then one zero byte, which the reader's GetString() stops at; a
        /// null value throws.
        /// </summary>
        public void SetString(string value)
        {
            var c = value.ToCharArray();
            _writer.Write(c);
            _writer.Write((byte)(0));
        }

        public void SetUInt(uint value)
        {
            _writer.Write(value);
        }

        public void SetInt(int value)
        {
            _writer.Write(value);
        }


        public void SetUShort(ushort value)
        {
            _writer.Write(value);
        }

        public void SetShort(short value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes the first size characters only, with no terminator; a value shorter than size
        /// makes BinaryWriter.Write throw ArgumentException.
        /// </summary>
        public void SetString(string value, int size)
        {
            var c = value.ToCharArray();
            _writer.Write(c, 0, size);
        }
    }
}

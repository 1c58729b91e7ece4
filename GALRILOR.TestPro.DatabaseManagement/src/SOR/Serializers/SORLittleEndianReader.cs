/*
 * Reads SOR values from a BinaryReader, which decodes numbers little-endian, and adds the two
 * string forms the blocks use: zero-terminated and fixed-length.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Serializers
{    
    public class SORLittleEndianReader : ISORDataReader, IDisposable
    {
        readonly BinaryReader _reader;

        public SORLittleEndianReader(BinaryReader reader)
        {
            _reader = reader;
        }

        public int GetInt()
        {
            return _reader.ReadInt32();
        }

        public string GetString()
        {
            List<char> lstChar = new List<char>();
            // Characters are collected until the next one would be a zero; if the stream ends
            // first, PeekChar returns -1, the loop goes on, and ReadChar throws
            // EndOfStreamException.
            while (_reader.PeekChar() != 0)
            {
                lstChar.Add(_reader.ReadChar());
            }

            // Consumes the zero so the next read starts on the following field.
            _reader.ReadChar(); //read the end of the string

            return new string(lstChar.ToArray());
        }

        public uint GetUInt()
        {
            return _reader.ReadUInt32();
        }

        public ushort GetUShort()
        {
            return _reader.ReadUInt16();
        }

        public short GetShort()
        {
            return _reader.ReadInt16();
        }

        public Stream GetBaseStream()
        {
            return _reader.BaseStream;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        /// <summary>
        /// Reads exactly size characters and expects no terminator after them.
        /// </summary>
        public string GetString(int size)
        {
            List<char> lstChar = new List<char>();
            for (int i = 0; i < size; i++)
            {
                lstChar.Add(_reader.ReadChar());
            }

            return new string(lstChar.ToArray());
        }
    }
}

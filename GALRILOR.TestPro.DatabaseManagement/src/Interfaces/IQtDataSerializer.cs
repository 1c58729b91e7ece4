/*
 * Pairs a Get and a Set method for each value type. None of them takes a key or position, so
 * matching a read to its write depends on call order. The interface extends IDisposable, so
 * instances should be disposed, for example in a using block.
 */
using System;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IQtDataSerializer : IDisposable
    {
        string GetString();
        uint GetUInt();
        int GetInt();
        ushort GetUShort();
        short GetShort();
        bool GetBool();
        DateTime GetDateTime();
        DateTime GetDate();
        double GetDouble();
        ulong GetULong();
        long GetLong();
        float GetFloat();
        byte GetByte();
        /// <summary>
        /// GetBytes needs the count to read, but SetBytes takes only the array, so the reader must
        /// learn the size some other way.
        /// </summary>
        byte[] GetBytes(int size);
        Stream GetBaseStream();

        void SetString(string value);
        void SetUInt(uint value);
        void SetInt(int value);
        void SetUShort(ushort value);
        void SetShort(short value);
        void SetBool(bool value);
        void SetDateTime(DateTime value);
        void SetDate(DateTime value);
        void SetDouble(double value);
        void SetULong(ulong value);
        void SetLong(long value);
        void SetFloat(float value);
        void SetByte(byte value);

        void SetBytes(byte[] value);
    }
}

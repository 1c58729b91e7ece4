/*
 * Disposable reader contract for SOR data: strings with or without a size, signed and unsigned 32-
 * and 16-bit integers, and the base stream.
 */
using System;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Serializers
{
    public interface ISORDataReader : IDisposable
    {
        string GetString();

        string GetString(int size);

        uint GetUInt();

        int GetInt();

        ushort GetUShort();

        short GetShort();

        Stream GetBaseStream();
    }
}

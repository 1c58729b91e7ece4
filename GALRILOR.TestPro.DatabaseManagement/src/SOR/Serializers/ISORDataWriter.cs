/*
 * Disposable writer contract for SOR data: strings with or without a size, and signed and unsigned
 * 32- and 16-bit integers.
 */
using System;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Serializers
{
    public interface ISORDataWriter : IDisposable
    {
        void SetString(string value);

        void SetString(string value, int size);

        void SetUInt(uint value);

        void SetInt(int value);

        void SetUShort(ushort value);

        void SetShort(short value);
    }
}

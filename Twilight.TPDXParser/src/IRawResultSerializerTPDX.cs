/*
 * Decodes primitive fields through Reader. Reader must be set before any Get call, and each call
 * consumes that field's bytes and advances the shared position.
 */
using System;
using System.IO;

namespace Twilight.TPDXParser
{
    public interface IRawResultSerializerTPDX
    {
        BinaryReader Reader { get; set; }

        string GetString();
        string GetString(int length);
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
    }
}

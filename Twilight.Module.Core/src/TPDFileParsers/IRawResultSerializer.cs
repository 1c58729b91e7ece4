/*
 * Gives one getter per value type, plus strings, dates and date-times, over a settable
 * BinaryReader, so result converters read typed fields through one interface.
 */
using System;
using System.IO;

namespace Twilight.Module.Core.TPDFileParsers
{    
    public interface IRawResultSerializer
    {
        BinaryReader Reader { get; set; }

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
    }
}

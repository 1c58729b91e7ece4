using System;
using System.IO;
using System.Text;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.SharedKernel;

namespace Twilight.Tests.DatabaseManagement
{
    /// <summary>
    /// Builds .tpd bytes the way TPDParser reads them: a qCompress wrapper (4-byte length, 2-byte
    /// zlib header, deflate) around a little-endian Qt stream. Dates are passed as Julian day ints.
    /// </summary>
    internal static class TpdFile
    {
        public static readonly DateTime Time = new DateTime(2021, 3, 4, 5, 6, 7, 890);

        public static int JD(DateTime d) => (int)(d.Date - new DateTime(2000, 1, 1)).TotalDays + 2451545;

        public static BinaryWriter W(this BinaryWriter w, params object[] values)
        {
            foreach (var v in values)
            {
                switch (v)
                {
                    case string s:
                        w.Write((uint)(s.Length * 2)); w.Write(Encoding.Unicode.GetBytes(s)); break;
                    case DateTime t:
                        w.Write(JD(t)); w.Write((int)t.TimeOfDay.TotalMilliseconds); w.Write((byte)0); break;
                    case int i: w.Write(i); break;
                    case uint u: w.Write(u); break;
                    case short sh: w.Write(sh); break;
                    case ushort us: w.Write(us); break;
                    case byte b: w.Write(b); break;
                    case bool bo: w.Write(bo); break;
                    case double d: w.Write(d); break;
                    case float f: w.Write(f); break;
                    case byte[] a: w.Write(a); break;
                    default: throw new ArgumentException(v.GetType().Name);
                }
            }
            return w;
        }

        public static BinaryWriter Repeat(this BinaryWriter w, int count, params object[] values)
        {
            for (int i = 0; i < count; i++) w.W(values);
            return w;
        }

        /// <summary>Header as TPDParser reads it: version, type, label, time, site, one skipped
        /// string, operator, local and remote device, local and remote adapter.</summary>
        public static byte[] Build(TestType type, Action<BinaryWriter> body, string label = "Label 1", ResultVersion version = ResultVersion.V_0_4_1_0)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.W((int)version, (int)type, label, Time, "Site A", "unused", "Operator A");
            w.W("TestPro", "LOCAL-SN", "1.2", "B", JD(Time), "");
            w.W("TestPro", "REMOTE-SN", "1.2", "B", JD(Time), "");
            w.W((ushort)1, (int)AdapterID.PROBE_OTDR_SM, (ushort)11, (ushort)1, JD(Time));
            w.W((ushort)1, (int)AdapterID.PROBE_OTDR_SM, (ushort)22, (ushort)1, JD(Time));
            body(w);
            w.Flush();
            return new QtCompression().CompressData(ms.ToArray());
        }

        public static string Save(byte[] data, string extension)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllBytes(path, data);
            return path;
        }

        public static void CopperCable(BinaryWriter w) => w.W("Cat6", "Maker", 1, 2, 0, 0.69, 100.0, "RJ45", "Maker", 1, 2);

        /// <summary>A copper certifier result with 2 sweep points; local RF curves start at 1.0,
        /// remote ones at 2.0. Lengths are 10, 11, 12, 13 (average 11.5), loop resistances 5 to 8.</summary>
        public static void Copper(BinaryWriter w) => Copper(w, false);

        /// <summary>With ilLimit, the IL plot limit holds two points; IL pair 0 has its worst local
        /// point (margin 0.5) at frequency 1 under a remote sentinel margin, and pair 1 a worst local
        /// frequency past the limit.</summary>
        public static void Copper(BinaryWriter w, bool ilLimit)
        {
            var hb = new GALRILOR.TestPro.DatabaseManagement.HBCompression();
            CopperCable(w);
            w.W("TIA Cat6 PL", "TIA", "set.lim", true, 0, 1);        // settings, wiring construction (>= 370)
            w.W(7u, (int)ResultType.FAIL, 0, 1, 2);                   // result id, overall, noise, test type, pair type
            w.W((ushort)0, (ushort)1, (ushort)2, (ushort)3);
            w.Repeat(9, 0).W((int)ResultType.PASS, 1, 0.5f, 0.5f); // wiremap
            w.W(0).Repeat(4, 0).W(10f, 11f, 12f, 13f, 11.5f);         // length
            w.W(0).Repeat(8, 0f).Repeat(4, 0).W(5f, 6f, 7f, 8f);      // loop resistance
            w.Repeat(4, 0).Repeat(4, 0.1f);                           // unbalanced
            w.Repeat(6, 0).Repeat(6, 0.2f);                           // unbalanced P2P
            w.W(0, 0).Repeat(8, 0).W(50f, 51f, 52f, 53f, 1f, 2f, 3f, 4f); // delay, skew
            for (int r = 0; r < 10; r++)                              // worst margins
                if (ilLimit && r == 0)
                    w.W(0, 3.5f, 0, 0, 0f, 0).W(0.5f).Repeat(11, 1f).W(1, 5).Repeat(10, 0).W(99999f).Repeat(11, 1f).Repeat(12, 0);
                else
                    w.W(0, 3.5f + r, 0, 0, 0f, 0).Repeat(12, 1f).Repeat(12, 0).Repeat(12, 1f).Repeat(12, 0);
            w.W(2, 7u, 1, 2).Repeat(4, 90f).Repeat(4, 500f).Repeat(4, 20f).Repeat(4, 3f).W(45f, 0.2f);
            // past the summary
            w.W(0u, (byte)1, (byte)0, (byte)0, (byte)0, 250, 300, 1000, 500, 1500);
            var ilLimitData = hb.Encode(new[] { 5.0f, 6.0f }).ToArray();
            if (ilLimit)
                w.W(2, ilLimitData.Length, ilLimitData);
            w.Repeat(ilLimit ? 9 : 10, 0, 0).W(0, 0, 0, 0, false);    // plot limits, extEUD flag
            int[] pairs = { 4, 4, 4, 4, 4, 4, 4, 6, 6, 12, 4 };
            foreach (var start in new[] { 1.0f, 2.0f })
                foreach (var n in pairs)
                    w.Repeat(n, 3u, hb.Encode(new[] { start, start + 0.1f }).ToArray());
            w.W(0, 0, 0.5).Repeat(4 + 6 + 3, 0u);                     // locators without points
        }

        /// <summary>A DEBD fiber result (V_0_4_1_0 layout), length 123.4, resistance 12.5.</summary>
        public static void Fiber(BinaryWriter w)
        {
            w.W("OM3", "Maker", 1, 1.48, 1.49, (short)0, (short)0, "LC", "Maker");
            w.W("ISO OM3", "ISO", 1, 0, (int)FiberConfiguration.DEBD).Repeat(10, (short)150);
            w.W(0).W(0).Repeat(4, 0, 1.0, 1.0).W(0.5, 0.6, 0, Time);        // no network limits, reference
            w.W(0u, (int)ResultType.PASS, 1234, 56);
            w.Repeat(4, 0, 0.5f, 1.0f).W(0).Repeat(4, 1, 0.7f, 0.2f);
            w.W(0).Repeat(100, 0).W(new byte[4000]).W(0, 0.25, 12.5, 1 | 1 << 9, 2 | 1 << 10);  // DC+ and DC- intact
        }
    }
}

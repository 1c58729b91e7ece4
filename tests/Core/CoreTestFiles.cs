using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Prism.Events;
using Prism.Unity;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core;
using Twilight.Module.Core.Models;
using Unity;

namespace Twilight.Tests.Core
{
    /// <summary>
    /// Writes a .tpd file as QtResultParser reads it: 6 header bytes, then raw-deflated
    /// little-endian Qt data (strings: byte length + UTF-16LE; dates: Julian day).
    /// </summary>
    internal sealed class TpdFile
    {
        public const int Points = 1027;
        private readonly MemoryStream _data = new MemoryStream();
        private readonly BinaryWriter _w;

        public TpdFile(int version, TestType type, string label, string project)
        {
            _w = new BinaryWriter(_data);
            I(version).I((int)type).S(label).I(2460000).I(36000000).B(1).S(project).S("Profile").S("Operator");
            for (int i = 0; i < 2; i++) S("TestPro").S("SN" + i).S("4.1").S("B").I(2459000).S("");
            for (int i = 0; i < 2; i++) { H(1).I(1).H(42).H(5); if (version >= 360) I(2459000); }
        }

        public TpdFile I(int v) { _w.Write(v); return this; }
        public TpdFile F(float v) { _w.Write(v); return this; }
        public TpdFile H(ushort v) { _w.Write(v); return this; }
        public TpdFile B(byte v) { _w.Write(v); return this; }
        public TpdFile Z(int bytes) { _w.Write(new byte[bytes]); return this; }
        public TpdFile S(string s) { var b = Encoding.Unicode.GetBytes(s); _w.Write((uint)b.Length); _w.Write(b); return this; }

        public string Save(string path)
        {
            using (var file = File.Create(path))
            {
                file.Write(new byte[6], 0, 6);
                using (var deflate = new DeflateStream(file, CompressionMode.Compress))
                    deflate.Write(_data.ToArray(), 0, (int)_data.Length);
            }
            return path;
        }

        /// <summary>A version 4.1 copper certification: all pairs wired, <paramref name="points"/>
        /// sweep points from 1 MHz, flat RF traces (NEXT at <paramref name="next"/> dB), 100 ns
        /// delay. A <paramref name="nextWorst"/> below 99999 is the local NEXT of the first pair at
        /// 1 MHz, stored as that pair's worst point against a stored 0 dB NEXT limit.</summary>
        public static TpdFile Copper(string label, string project, float next = 80f, float ub12 = 0f, float nextWorst = 99999, int points = Points)
        {
            var hb = new HBCompression();
            var t = new TpdFile(410, TestType.CopperCertifier, label, project);
            t.Z(36 + 16 + 12 + 1 + 4 + 4);                 // cable, connector, limit, T568A, options, wiring code
            t.Z(4).I(0).I(0).I(1).I(0).H(15).H(15).H(0x3F).H(0xFFF); // misc, dual ended, pairs valid
            for (int p = 0; p < 9; p++) t.I((1 << p) | (1 << (p + 9)));   // wiremap: every pair intact
            t.I(0).I(1).F(0).F(0).Z(40);                    // wiremap pass, shield, lengths
            t.Z(4 + 32 + 16 + 16 + 16).F(ub12).Z(12 + 24 + 24); // DC resistance
            t.Z(40).F(100).F(100).F(100).F(100).Z(16);      // delays
            for (int rf = 0; rf < 10; rf++)                  // worst margins: 99999 marks no point
            {
                t.Z(24);
                for (int end = 0; end < 2; end++) { for (int i = 0; i < 12; i++) t.F(rf == 2 && end + i == 0 ? nextWorst : 99999); t.Z(48); }
            }
            t.I(points).Z(84 + 16);                          // sweep points, limits
            t.I(1000).I(487).I(1000 + (points - 1) * 487);  // sweep 1 MHz, step 487 kHz
            var limit = nextWorst < 99999 ? hb.Encode(new float[points]).ToArray() : new byte[0];
            t.Z(16).I(limit.Length > 0 ? points : 0).I(limit.Length); t._w.Write(limit);
            t.Z(56 + 16 + 1);                                // other plot limits, ELTCTL flag
            int[] pairs = { 4, 4, 4, 4, 4, 4, 4, 6, 6, 12, 4 };
            float[] values = { 1, 40, 80, 80, 80, 80, 80, next, 80, 80, 100 };
            for (int end = 0; end < 2; end++)
                for (int k = 0; k < pairs.Length; k++)
                    for (int p = 0; p < pairs[k]; p++)
                    {
                        var bytes = hb.Encode(Enumerable.Repeat(values[k], points).ToArray());
                        t._w.Write((uint)bytes.Count); t._w.Write(bytes.ToArray());
                    }
            return t.Z(16 + 13 * 4);                         // locator
        }

        /// <summary>A version 4.1 network test: empty device, ping, discovery, speed, VLAN and switch
        /// sections, then an internet speed section of two items.</summary>
        public static TpdFile Network(string label, string project)
            => new TpdFile(410, TestType.NetworkTestCertifier, label, project).Z(4 + 12 * 4 + 2 * (5 + 9 * 4) + 20 + 16 + 8 + 2 * 9)
                .I(0).B(1).I(2).S("Download;Upload").S("95 Mbps;40 Mbps").Z(20000);

        /// <summary>Any other test type: the header, then a body of zeros (empty strings, no items).</summary>
        public static string Plain(string dir, string name, TestType type, string project, int version = 410)
            => new TpdFile(version, type, name, project).Z(20000).Save(Path.Combine(dir, name + ".tpd"));
    }

    internal static class CoreHost
    {
        /// <summary>A Unity container with what the program's start registers for Core.</summary>
        public static IUnityContainer Create()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IAppSettingService>(new AppSettingService(Path.Combine(TempDir(), "settings.xml")));
            new CoreModule().RegisterTypes(new UnityContainerExtension(container));
            return container;
        }

        public static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}

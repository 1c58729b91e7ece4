/*
 * Builds a TPDX byte image in memory and writes it to a temporary file. It then reads the file
 * back through the header factory and checks each header field and the one general test-result
 * block. The test calls the builder once and deletes the file when it finishes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Twilight.TPDXParser.BlockUnit.GeneralUnit.Models;
using Twilight.TPDXParser.BlockUnit.Models;
using Twilight.TPDXParser.HeaderUnit;
using Xunit;

namespace Twilight.Tests.TPDXParser
{
    public class TpdxHeaderTests
    {
        // The TPDX layout, big-endian: "TPDX", version, CRC16, length; then one block (tag, version, length)
        // holding the general test-result fields.
        private static byte[] BuildTpdx()
        {
            var ms = new MemoryStream();
            void Put(byte[] b) => ms.Write(b, 0, b.Length);
            // Reversing BitConverter's bytes gives big-endian order on a little-endian host.
            void BE(byte[] b) => Put(b.Reverse().ToArray());
            // Writes a UTF-16BE string after a 4-byte big-endian prefix holding its byte count,
            // not its character count: "Bob" becomes 00 00 00 06 and then six bytes.
            void Str(string s) { var b = Encoding.BigEndianUnicode.GetBytes(s); BE(BitConverter.GetBytes((uint)b.Length)); Put(b); }
            Put(Encoding.ASCII.GetBytes("TPDX"));
            BE(BitConverter.GetBytes((ushort)1));
            BE(BitConverter.GetBytes((short)0x1234));
            BE(BitConverter.GetBytes(64));
            BE(BitConverter.GetBytes((int)Tag.Test_Result));
            BE(BitConverter.GetBytes((ushort)1));
            BE(BitConverter.GetBytes((uint)50));
            Str("Panel A-01");
            BE(BitConverter.GetBytes(2459581)); // Julian day of 2022-01-01
            // Milliseconds since midnight: 12·3600000 + 34·60000 + 56·1000 + 789 = 45296789.
            BE(BitConverter.GetBytes(45296789)); // 12:34:56.789
            ms.WriteByte(0);
            BE(BitConverter.GetBytes((ushort)TestType.CopperCertifier));
            Str("Pass");
            Str("Bob");
            Str("Site 7");
            return ms.ToArray();
        }

        [Fact]
        public void ReadsHeaderAndGeneralBlock()
        {
            // A GUID file name keeps concurrent test runs from writing to the same file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tpdx");
            File.WriteAllBytes(path, BuildTpdx());
            // The finally block deletes the file even when an assertion throws.
            try
            {
                var header = HeaderFactory.GetInstance(1).Deserialize(path);

                Assert.Equal("TPDX", new string(header.Identification));
                Assert.Equal(1, header.Version);
                Assert.Equal(0x1234, header.CRC16);
                Assert.Equal(64, header.Length);
                var block = Assert.Single(header.BlockList);
                Assert.Equal(Tag.Test_Result, block.Tag);
                Assert.Equal(50u, block.Length);
                // IsType both asserts the runtime type and returns the value cast, so the field
                // checks below can use TestResult members.
                var general = Assert.IsType<TestResult>(block.Value);
                Assert.Equal("Panel A-01", general.Label);
                Assert.Equal(new DateTime(2022, 1, 1, 12, 34, 56, 789), general.TestTime);
                Assert.Equal(TestType.CopperCertifier, general.TestType);
                // Checks the enum's type-converter text, which differs from its member name.
                Assert.Equal("Copper Certifier", TypeDescriptor.GetConverter(typeof(TestType)).ConvertToString(general.TestType));
                Assert.Equal("Pass", general.ResultType);
                Assert.Equal("Bob", general.Operator);
                Assert.Equal("Site 7", general.SiteName);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

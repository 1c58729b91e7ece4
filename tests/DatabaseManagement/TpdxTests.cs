/*
 * Checks the TPDX container in three tests. An OTDR result from OtdrResult is saved to a .tpdx
 * file and read back by the general TPDFileParser. A flipped header bit must be reported as a CRC
 * error. A copper settings block is written and read through the in-memory Save overload and the
 * byte-array constructor.
 */
using System.IO;
using GALRILOR.TestPro.DatabaseManagement;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.TPD;
using GALRILOR.TestPro.DatabaseManagement.TPDX;
using Xunit;

namespace Twilight.Tests.DatabaseManagement
{
    public class TpdxTests
    {
        [Fact]
        public void WriteOtdrTpdxFileAndParseIt()
        {
            var path = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".tpdx");
            Assert.Equal(TPDXError.NoError, OtdrResult.ToTpdx(OtdrResult.Create()).Save(path));

            Assert.Equal(TPDError.NoError, new TPDFileParser().Parse(path, out ITestResult result, false));
            Assert.Equal(TestType.OTDR, result.TestType);
            Assert.Equal("Fiber 7", result.Label);
            Assert.Equal(ResultType.FAIL, result.ResultType);
            // The test time must come back exactly, milliseconds included, unlike the SOR
            // timestamp, which keeps whole seconds only.
            Assert.Equal(TpdFile.Time, result.TestTime);
            Assert.Equal("SN1", result.ILocalDevice.SerialNo);
            var otdr = result.IOTDRTestResult;
            Assert.Equal(3.5, otdr.IOTDRLimit.TotalLossLimit);
            // The trace is compared element by element, so the doubles must survive the round trip
            // without rounding.
            Assert.Equal(new[] { -10.0, -10.5, -11.25 }, otdr.ITraceData1.Data);
            Assert.Equal(EventType.EndOfFiber, otdr.IEventData1.IEvents[0].EventType);
        }

        [Fact]
        public void BrokenBlockCrcIsReported()
        {
            OtdrResult.ToTpdx(OtdrResult.Create()).Save(out byte[] raw);
            raw[7] ^= 1; // header: "/TPD", version, CRC-16
            // The damage must be caught by Load itself and reported as CRCError, not surface as
            // some other parse failure.
            Assert.Equal(TPDXError.CRCError, new TPDXTestResult().Load(raw));
        }

        [Fact]
        public void CopperTestSettingsBlockReadsBackWhatWasWritten()
        {
            var tpdx = new TPDXTestResult();
            ICuTestSettings settings = new CopperTestSettings { LimitName = "Cat6", LimitStandard = "TIA", TotalSweepPoints = 2, SweepFreq = new[] { 1000, 1500 }, IL3dBFreq = 250, IL4dBFreq = 300 };
            tpdx.SetBlock(TPDXTag.CopperTestSettingsTag, settings);
            tpdx.Save(out byte[] raw);

            // Reading from a fresh instance built from raw shows the settings travelled through
            // the bytes and not through shared objects. The block is returned through an out
            // parameter typed as the interface.
            new TPDXTestResult(raw).GetBlock(TPDXTag.CopperTestSettingsTag, out ICuTestSettings back);
            Assert.Equal(new[] { 1000, 1500 }, back.SweepFreq);
            Assert.Equal(300, back.IL4dBFreq);
        }
    }
}

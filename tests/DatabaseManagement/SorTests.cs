/*
 * Checks the SOR export of the OTDR result from OtdrResult in three ways. One test exports a file
 * and loads it, one re-saves a loaded file after editing it, and one writes and reads the
 * KeyEvents block alone through the little-endian SOR writer and reader. Files get unique names
 * under the temp folder and are left there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALRILOR.TestPro.DatabaseManagement.SOR;
using GALRILOR.TestPro.DatabaseManagement.SOR.Models;
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;
using GALRILOR.TestPro.SharedKernel;
using Xunit;

namespace Twilight.Tests.DatabaseManagement
{
    public class SorTests
    {
        /// <summary>
        /// A fresh GUID per call keeps tests that run in parallel from sharing a file.
        /// </summary>
        private static string TempSor() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sor");

        [Fact]
        public void ExportToSorThenLoadIt()
        {
            var path = TempSor();
            Assert.Equal(SORError.NoError, SORTestResult.ExportToSOR(path, OtdrResult.Create(), true));

            var sor = new SORTestResult(path);
            Assert.Equal("Fiber 7", sor.GeneralParametersBlock.CableID);
            // Fiber type, wavelength 1310 and distance units "mt" are not set in
            // OtdrResult.Create, so these values come from the exporter.
            Assert.Equal((short)FiberType.SingleMode_G652, sor.GeneralParametersBlock.FiberType);
            Assert.Equal(1310, sor.GeneralParametersBlock.NominalWavelength);
            Assert.Equal("SN1", sor.SupplierParametersBlock.OTDRMainframeSN);
            // The SOR timestamp holds whole seconds since the Unix epoch. The uint cast drops the
            // 890 ms fraction of TpdFile.Time before the comparison.
            Assert.Equal((uint)(TpdFile.Time - new DateTime(1970, 1, 1)).TotalSeconds, sor.FixedParametersBlock.Timestamp);
            Assert.Equal("mt", sor.FixedParametersBlock.UnitsOfDistance);
            Assert.Equal(3, sor.DataPointsBlock.NumberOfDataPoints);
            Assert.Equal(3, sor.DataPointsBlock.ScaleFactors[0].Data.Count);
            // The file length must equal the map block's own size plus the size of every block the
            // map lists, so the map accounts for each byte and does not count itself among its
            // blocks.
            Assert.Equal(new FileInfo(path).Length, sor.MapBlock.BlockSize + sor.MapBlock.Blocks.Sum(b => b.Size));
        }

        [Fact]
        public void SaveAndLoadKeepsEveryBlock()
        {
            var path = TempSor();
            var source = TempSor();
            SORTestResult.ExportToSOR(source, OtdrResult.Create(), false);
            var sor = new SORTestResult(source);
            sor.GeneralParametersBlock.Comment = "re-saved";
            sor.Save(path);

            var back = new SORTestResult(path);
            // The edited comment must survive the save, and the map must still list four blocks,
            // which excludes the map itself as the length check above shows.
            Assert.Equal(4, back.MapBlock.Blocks.Count);
            Assert.Equal("re-saved", back.GeneralParametersBlock.Comment);
            Assert.Equal("ST", back.FixedParametersBlock.TraceType);
            // This compares against the loaded source rather than fixed numbers, so it checks only
            // that Save keeps the scaled points as they were read.
            Assert.Equal(sor.DataPointsBlock.ScaleFactors[0].Data, back.DataPointsBlock.ScaleFactors[0].Data);
        }

        [Fact]
        public void KeyEventsBlockKeepsFixedSizeCodes()
        {
            var block = new KeyEventsBlock { KeyEvents = new List<KeyEvent> { new KeyEvent { EventNumber = 1, EventCode = "1F9999", LossMeasurementTechnique = "LS", EventLoss = 120, Comment = "end" } }, OpticalReturnLoss = 45000 };
            var ms = new MemoryStream();
            block.Save(new SORLittleEndianWriter(new BinaryWriter(ms)));
            // GetSize must agree with the bytes that Save actually writes. A mismatch shows up
            // here, before any whole file is involved.
            Assert.Equal(block.GetSize(), (int)ms.Length);

            // Rewind so the reader starts at the block's first byte.
            ms.Position = 0;
            var back = new KeyEventsBlock(new SORLittleEndianReader(new BinaryReader(ms)));
            Assert.Equal("KeyEvents", back.ID);
            // The codes and the comment are compared exactly, so any padding added on write must
            // be stripped again on read.
            Assert.Equal("1F9999", back.KeyEvents[0].EventCode);
            Assert.Equal("LS", back.KeyEvents[0].LossMeasurementTechnique);
            Assert.Equal("end", back.KeyEvents[0].Comment);
            Assert.Equal(45000, back.OpticalReturnLoss);
        }
    }
}

/*
 * Builds TPD byte streams with the TpdFile helpers, feeds them to TPDFileParser and checks the
 * parsed result objects for each test type. The Parse helper saves a built stream to a .tpd file,
 * parses it from that path and checks the shared header fields before handing the result back for
 * type-specific checks. Some tests instead pass the Build output straight to the parser, to check
 * that two parses share no objects and that the V_0_1_1_0 result version is refused. Bodies are
 * written with the W and Repeat writer extensions, in the order the parser reads the fields.
 */
using System;
using System.Linq;
using GALRILOR.TestPro.DatabaseManagement;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.TPD;
using Xunit;

namespace Twilight.Tests.DatabaseManagement
{
    public class TpdParseTests
    {
        /// <summary>
        /// onlySummary is passed through to the parser. The header checks run before the result is
        /// returned, so a wrong type, label, time or operator fails the calling test here. "Label
        /// 1" is the label Build writes when no label argument is given.
        /// </summary>
        private static ITestResult Parse(TestType type, Action<System.IO.BinaryWriter> body, bool onlySummary = false)
        {
            var path = TpdFile.Save(TpdFile.Build(type, body), ".tpd");
            Assert.Equal(TPDError.NoError, new TPDFileParser().Parse(path, out ITestResult result, onlySummary));
            Assert.Equal(type, result.TestType);
            Assert.Equal("Label 1", result.Label);
            Assert.Equal(TpdFile.Time, result.TestTime);
            Assert.Equal("Operator A", result.Operator);
            return result;
        }

        [Fact]
        public void CopperCertifierFullParse()
        {
            // Full parse of the default copper body. It covers limit settings, the largest DC
            // length value, the IL worst margin, and one local and one remote curve.
            var result = Parse(TestType.CopperCertifier, TpdFile.Copper);
            var cu = result.ICuTestResult;
            Assert.Equal(ResultType.FAIL, cu.OverallResult);
            Assert.Equal("TIA Cat6 PL", cu.ICopperTestSettings.LimitName);
            Assert.Equal(new[] { 1000, 1500 }, cu.ICopperTestSettings.SweepFreq);
            Assert.Equal(250, cu.ICopperTestSettings.IL3dBFreq);
            Assert.Equal(-1, cu.ICopperTestSettings.IL4dBFreq);
            Assert.Equal(13f, cu.IDCResults.Single(d => d.DCType == DCType.Length).Data.Max());
            var il = cu.IRFResults.Single(r => r.RFType == RFType.IL);
            Assert.Equal(3.5f, il.WorstMargin);
            // the first (local) curves start at 1.0, the remote ones at 2.0
            Assert.Equal(new[] { 1.0f, 1.1f }, il.LocalData[0]);
            Assert.Equal(new[] { 2.0f, 2.1f }, il.RemoteData[3]);
        }

        // Each worst point is rebuilt from its own side's margin and the limit (IL: limit minus
        // margin); a worst frequency past the limit skips only its own pair.
        [Fact]
        public void CopperCertifierRebuildsWorstPointsFromEachSidesMargin()
        {
            // From the expected arrays: local pair 0 has its worst point at index 1 with margin
            // 0.5, so its value is limit[1] - 0.5. Local pair 2 and remote pair 1 have theirs at
            // index 0 with margin 1. Local pair 1 and remote pair 0 keep their stored curves.
            var il = Parse(TestType.CopperCertifier, w => TpdFile.Copper(w, true)).ICuTestResult.IRFResults.Single(r => r.RFType == RFType.IL);
            var limit = il.LimitData;
            Assert.Equal(new[] { 1.0f, limit[1] - 0.5f }, il.LocalData[0]);
            Assert.Equal(new[] { 1.0f, 1.1f }, il.LocalData[1]);
            Assert.Equal(new[] { limit[0] - 1f, 1.1f }, il.LocalData[2]);
            Assert.Equal(new[] { 2.0f, 2.1f }, il.RemoteData[0]);
            Assert.Equal(new[] { limit[0] - 1f, 2.1f }, il.RemoteData[1]);
        }

        [Fact]
        public void CopperCertifierSummaryStopsBeforeSweepData()
        {
            // With onlySummary set, the overall result is still read but SweepFreq stays null.
            var cu = Parse(TestType.CopperCertifier, TpdFile.Copper, true).ICuTestResult;
            Assert.Equal(ResultType.FAIL, cu.OverallResult);
            Assert.Null(cu.ICopperTestSettings.SweepFreq);
        }

        [Fact]
        public void RemoteDeviceIsKeptApart()
        {
            // A summary-only parse is enough to fill the local device, the remote device and the
            // remote adapter.
            var result = Parse(TestType.CopperCertifier, TpdFile.Copper, true);
            Assert.Equal("LOCAL-SN", result.ILocalDevice.SerialNo);
            Assert.Equal("REMOTE-SN", result.IRemoteDevice.SerialNo);
            Assert.Equal(22, result.IRemoteAdapter.SerialNo);
        }

        [Fact]
        public void TwoCopperFilesGiveSeparateResults()
        {
            // One parser instance reads two streams that differ only in label. NotSame checks that
            // the second result does not reuse the first one's wiremap object. The count of 9
            // checks the second result's wire list after the earlier parse.
            var parser = new TPDFileParser();
            parser.Parse(TpdFile.Build(TestType.CopperCertifier, TpdFile.Copper, "A"), out ITestResult a, false);
            parser.Parse(TpdFile.Build(TestType.CopperCertifier, TpdFile.Copper, "B"), out ITestResult b, false);
            Assert.NotSame(a.ICuTestResult.IWiremapResult, b.ICuTestResult.IWiremapResult);
            Assert.Equal(9, b.ICuTestResult.IWiremapResult.IWireResults.Count);
        }

        /// <summary>
        /// Writes the cable section, a link record starting with combined speed flags, a length of
        /// 42.5, then eight wire records. Each wire record is a name, two doubles and five ints.
        /// Wire index 2, the third wire, gets Connection.Open in all five ints and 0 is used
        /// everywhere else.
        /// </summary>
        private static void BaseTWiremapAndSnr(System.IO.BinaryWriter w)
        {
            TpdFile.CopperCable(w);
            w.W((int)(NetworkConnectionSpeed.Speed_1G | NetworkConnectionSpeed.Speed_100M), 10.0, 5.0, 2.5, 1.0, 0.1, true, 1);
            w.W(42.5);
            for (int i = 0; i < 8; i++)
                w.W("W" + i, 0.0, 0.0).Repeat(5, i == 2 ? (int)Connection.Open : 0);
        }

        [Fact]
        public void BaseT()
        {
            // The length of 42.5 comes from the shared helper.
            var mv = Parse(TestType.BaseT, w => { BaseTWiremapAndSnr(w); w.Repeat(3, true, 1.0, 2.0, 3.0, 4.0); }).IMVTestResult;
            Assert.Equal(42.5, mv.Length);
            Assert.Equal(2, mv.ISNRResults.Count);
            Assert.Null(mv.ISNRResults[0].PairB); // wire 3 open voids pair B
            Assert.Equal(4.0, mv.ISNRResults[1].PairD);
        }

        [Fact]
        public void NBaseTValidator()
        {
            // Adds two flags after the SNR records and then a PoE record. The last SNR result is
            // expected not to be connected.
            var aq = Parse(TestType.NBaseT, w =>
            {
                BaseTWiremapAndSnr(w);
                w.Repeat(3, true, 1.0, 2.0, 3.0, 4.0).W(true, false);
                w.W(true, 1, 2, 0, 25.5, 1, 48.0, 0.5, 47.0, 23.5);
            }).IAQTestResult;
            Assert.Equal(42.5, aq.Length);
            Assert.False(aq.ISNRResults.Last().IsConnected);
            // Voltage and power match the last two doubles of the PoE record, 47.0 and 23.5.
            Assert.Equal(47.0, aq.IPoEResult.Voltage);
            Assert.Equal(23.5, aq.IPoEResult.Power);
        }

        [Fact]
        public void FiberCertifier()
        {
            var fx = Parse(TestType.FiberCertifier, TpdFile.Fiber).IFxTestResult;
            // The length is compared to six decimal places rather than exactly.
            Assert.Equal(123.4, fx.Length, 6);
            Assert.Equal(8, fx.ILossResults.Count);
            Assert.Equal(ResultType.FAIL, fx.ILossResults[7].Result);
            Assert.Equal(TpdFile.Time, fx.IFiberReference.Timestamp);
            Assert.Equal(12.5, fx.Resistance);
            // A fiber result still has a wiremap, but no wire in it has connecting wires.
            Assert.All(fx.IWiremapResult.IWireResults, wire => Assert.Empty(wire.ConnectingWires));
        }

        [Fact]
        public void NetworkTestCertifier()
        {
            var nw = Parse(TestType.NetworkTestCertifier, w =>
            {
                w.W(0).Repeat(12, "x");
                w.W(0, true, "www.google.com").Repeat(8, "1");
                w.W(0, true, "bing.com").Repeat(8, "1");
                w.W(0, 1, 0, 1, 1, "srv1;srv2", "sw1", "tp1;tp2", "m1", "", "", "eth", "up", "1", "eth0");
                w.W((int)ResultType.FAIL, "1000M");
                w.W(0, false, 0).W(0, false, 0).W(0, false, 0).W(0, false);
                w.W(0, 10u, 4u, 4u, 10u, 10u, 0, true, true, false, false);
            }).INwTestResult;
            Assert.Equal(ResultType.FAIL, nw.Result);
            Assert.Equal(Host.Google, nw.IPingInformations[0].Host);
            Assert.Equal(Host.Bing, nw.IPingInformations[1].Host);
            Assert.Equal("", nw.INetworkDiscInformation.IServers[1].MacName);
            Assert.Equal(new[] { "sw1" }, nw.INetworkDiscInformation.ISwitchRouters.Select(d => d.Name));
            Assert.Equal(new[] { "tp1", "tp2" }, nw.INetworkDiscInformation.ITestpros.Select(d => d.Name));
            // NetworkDiscTime is the first 10u of the limits record.
            Assert.Equal(10u, nw.INetworkTestLimit.NetworkDiscTime);
        }

        [Fact]
        public void UnknownVersionIsRefused()
        {
            // The body is empty, so VersionIncompatible is the expected error rather than a read
            // error.
            var data = TpdFile.Build(TestType.BaseT, w => { }, version: ResultVersion.V_0_1_1_0);
            Assert.Equal(TPDError.VersionIncompatible, new TPDFileParser().Parse(data, out _, false));
        }
    }
}

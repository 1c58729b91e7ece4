/*
 * Tests the network and OTDR result view models and the CSV export of chart series, which load
 * without the copper view models. The network tests build an NwTestResult by hand and check the
 * link, VLAN chart and switch fields the view model derives from it. The export test imports a
 * generated copper .tpd into a new project, rebuilds the NEXT plot series and checks the CSV
 * layout. The OTDR test checks trace names, events and how the shared and per-trace offsets move
 * the Y values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using Twilight.Infrastructure.Globalization;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.Network;
using Twilight.Module.Core.Models.OTDR;
using Twilight.Module.Presentation.NWResult;
using Twilight.Module.Presentation.OTDRResult;
using Twilight.Module.Presentation.Services;
using Twilight.Tests.Core;
using Unity;
using Xunit;

namespace Twilight.Tests.Presentation
{
    /// <summary>
    /// The copper view models (CuResultViewModel, CuResultRFViewModel) hold WPF types (Brush,
    /// DelegateCommand&lt;Visual&gt;, Color) and cannot load under Mono; the network and OTDR view
    /// models and the CSV export can.
    /// </summary>
    public class PresentationViewModelTests
    {
        /// <summary>
        /// Builds a network result whose connection text and port vary per case; the device, VLAN
        /// and switch data stay the same in every case.
        /// </summary>
        private static TestResult Network(string connection, string port)
        {
            var nw = new NwTestResult
            {
                NetDiscInfo = new NetDiscInfo { LinkStatus = "Connected\n", NetorkConnection = connection, Port = port, DeviceCount = 2, TestProCount = 1 },
                VLanInfo = new VLanInfo
                {
                    VlanCount = 3,
                    VLanIds = new List<VLanIds>
                    {
                        new VLanIds { VLanIdName = "10", FrameName = "1" },
                        new VLanIds { VLanIdName = "5", FrameName = "3" },
                        new VLanIds { VLanIdName = "30", FrameName = "" },
                    }
                },
                SwitchData = new SwitchData
                {
                    SwitchDataParams = new List<SwitchDataParam>
                    {
                        new SwitchDataParam { SwitchDataParamName = "System Name", SwitchDataValueName = "sw1" },
                        new SwitchDataParam { SwitchDataParamName = "Port Id", SwitchDataValueName = "Gi0/7" },
                    }
                }
            };
            // The test type marks the result as a network certifier result.
            return new TestResult { TestType = TestType.NetworkTestCertifier, NwTestResult = nw };
        }

        /// <summary>
        /// The connection text and the port choose the cable name and image: a WiFi connection
        /// names its own cable, and on Ethernet port 0 gives BaseT and port 2 gives Multigig.
        /// </summary>
        [Theory]
        [InlineData("wifi :wlan0", "0", "Wifi", "WiFiNew.png")]
        [InlineData("eth :eth0", "0", null, "BaseTNew.png")]
        [InlineData("eth :eth0", "2", null, "MultigigNew.png")]
        public void NetworkResultShowsLinkVlansAndSwitch(string connection, string port, string cable, string image)
        {
            var vm = new NwResultViewModel();
            vm.SetNwTestResult(Network(connection, port));

            // A null cable in the case means the BaseT or Multigig resource text, chosen by the
            // port.
            Assert.Equal(cable ?? (port == "0" ? Resources.BaseT : Resources.Multigig), vm.CableType);
            Assert.EndsWith("/Resources/" + image, vm.ImagePath);
            // 3 is DeviceCount 2 plus TestProCount 1.
            Assert.Equal(3, vm.DiscoveredDevicesCount);
            // The VLAN with an empty frame count drops out; the other frames, 1 and 3, make 1/4 =
            // 25% and 3/4 = 75%.
            Assert.Equal(new[] { 25, 75 }, vm.VLanInfo.Select(v => v.Percentage));
            var column = Assert.IsType<ColumnRenderableSeriesViewModel>(Assert.Single(vm.SeriesData));
            // The chart's X values are the ids of the two VLANs that remain, 10 and 5, in their
            // given order.
            Assert.Equal(new[] { 10.0, 5.0 }, column.DataSeries.XValues.Cast<double>());
            Assert.True(vm.IsSwitchEnable);
            Assert.Equal("sw1", vm.SystemName);
            Assert.Equal("Gi0/7", vm.PortID);
            // No device id parameter is given, so DeviceID is empty while the system name and port
            // id are filled.
            Assert.Equal(string.Empty, vm.DeviceID);
        }

        [Fact]
        public void ExportReportWritesTheSeriesOfAnImportedCopperPlot()
        {
            var c = CoreHost.Create();
            var dir = CoreHost.TempDir();
            var db = c.Resolve<IDatabaseService>();
            Assert.True(db.CreateNew(Path.Combine(dir, "p.tpp")));
            // CreateNew opens the project first; the inserted .tpd has a NEXT value of 70 and is
            // read back in full before its plots are used.
            db.InsertTestResults(new[] { TpdFile.Copper("CU1", "P", next: 70f).Save(Path.Combine(dir, "cu1.tpd")) }, out _);
            var result = db.Database.Table<TestResult>().Single();
            db.FetchFullTestResult(result);

            // The series as CuResultRFViewModel.AddSeries builds them for the NEXT plot.
            var next = result.CuTestResult.RFResults.Single(rf => rf.RFType == RFType.NEXT);
            // Only the first two pairs are kept, to check that several series lie side by side in
            // the file.
            var series = next.GetPairsData<PairCombo>(false, 6).Take(2).Select(pair =>
            {
                var data = new XyDataSeries<double, double> { SeriesName = "Local " + pair.Key };
                pair.Value.ForEach(p => data.Append(p.X, p.Y));
                return (IRenderableSeriesViewModel)new LineRenderableSeriesViewModel { DataSeries = data };
            }).ToList();
            // The comma in the name makes the exporter quote that series' header cells.
            var limit = new XyDataSeries<double, double> { SeriesName = "Limit, NEXT" };
            limit.Append(1, 65.3);
            series.Add(new LineRenderableSeriesViewModel { DataSeries = limit });

            var file = Path.Combine(dir, "next.csv");
            new ReportService().ExportReport(file, series);

            var lines = File.ReadAllLines(file);
            // Each series adds an X and a Y column, so three series give six header cells, and
            // only the limit's cells are quoted.
            Assert.Equal("Local PAIR_1236 X,Local PAIR_1236 Y,Local PAIR_1245 X,Local PAIR_1245 Y,\"Limit, NEXT X\",\"Limit, NEXT Y\"", lines[0]);
            // One header line plus one row per sweep point; the longest series sets the number of
            // rows.
            Assert.Equal(1 + TpdFile.Points, lines.Length);
            var first = next.GetPairsData<PairCombo>(false, 6)[PairCombo.PAIR_1236][0];
            Assert.StartsWith(first.X + "," + first.Y + ",", lines[1]);
            // The limit has a single point, so only the first data row ends with its values.
            Assert.EndsWith(",1,65.3", lines[1]);
            // Rows after the limit's one point leave its two cells empty, so they end with two
            // commas.
            Assert.EndsWith(",,", lines[2]);
        }

        [Fact]
        public void OtdrResultShowsEachWavelengthAndOffsetsTheTraces()
        {
            // Two traces of three samples each, 2 m apart, and one event on the first wavelength
            // only.
            var otdr = new OTDRTestResult
            {
                Wavelength1TraceData = new TraceData1 { StepDistance = 2, TraceDataValues = new List<float> { 10, 9, 8 } },
                Wavelength2TraceData = new TraceData2 { StepDistance = 2, TraceDataValues = new List<float> { 7, 6, 5 } },
                Wavelength1EventDatas = new List<EventData1> { new EventData1 { Distance = 4, Loss = 0.3 } },
                Wavelength2EventDatas = new List<EventData2>(),
            };
            var vm = new OTDRResultViewModel();
            // The import leaves the traces' wavelengths unset; the probe names them.
            var probe = new ProbeInfo { AdapterID = GALRILOR.TestPro.DatabaseManagement.Enums.AdapterID.PROBE_OTDR_MM };
            vm.SetOTDRTestResult(new TestResult { TestType = TestType.OTDR, Label = "F1", OTDRTestResult = otdr, LocalProbeInfo = probe });

            // A multimode probe names the traces 850 nm and 1300 nm.
            Assert.Equal(new[] { "850 nm", "1300 nm" }, vm.Traces.Select(t => t.Name));
            Assert.Single(vm.Traces[0].Events);
            vm.OffSet = 5;
            // With OffSet 5 the first trace keeps its values, 10, 9 and 8.
            Assert.Equal(new[] { 10.0, 9.0, 8.0 }, vm.RenderableSeries[0].DataSeries.YValues.Cast<double>());
            // The second trace is raised by 5: 7, 6 and 5 become 12, 11 and 10.
            Assert.Equal(new[] { 12.0, 11.0, 10.0 }, vm.RenderableSeries[1].DataSeries.YValues.Cast<double>());
            // X values are the sample index times StepDistance 2: 0, 2 and 4.
            Assert.Equal(new[] { 0.0, 2.0, 4.0 }, vm.RenderableSeries[1].DataSeries.XValues.Cast<double>());

            vm.Traces[1].OffSet = -1;
            // A trace's own offset of -1 moves its own series from 7, 6 and 5 to 6, 5 and 4.
            Assert.Equal(new[] { 6.0, 5.0, 4.0 }, vm.Traces[1].RenderableSeries.Single().DataSeries.YValues.Cast<double>());
        }
    }
}

/*
 * Builds the display state for a network test result page from a TestResult. SetNwTestResult
 * stores the result's network part in NwTestResult, then SetDetails reads that stored property to
 * derive the cable type and picture, per-VLAN frame percentages, a column chart series, a device
 * count and switch fields. AddSeries turns the VLanInfo list into one chart series, which
 * SetDetails appends to SeriesData. NwResultView is the control that shows this model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using Prism.Events;
using Twilight.Infrastructure.Globalization;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Network;
using System.Collections.ObjectModel;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Model.ChartSeries;
using Twilight.Module.Presentation.Models;

namespace Twilight.Module.Presentation.NWResult
{
    /// <summary>
    /// Only NwTestResult, SeriesData and SwitchDataParam raise change notification through
    /// SetProperty. The other properties are plain auto-properties, so a bound view shows their
    /// values only if it reads them after SetDetails has run.
    /// </summary>
    public class NwResultViewModel : Prism.Mvvm.BindableBase
    {

        /// <summary>
        /// Created empty in the constructor, so SetDetails can append to it without a null check.
        /// </summary>
        private ObservableCollection<IRenderableSeriesViewModel> _seriesData;
        private List<SwitchDataParam> _switchDataParams;

        public NwResultViewModel()
        {
            VLanInfo = new List<VLANInfo>();
            _seriesData = new ObservableCollection<IRenderableSeriesViewModel>();
        }

        private NwTestResult _nwTestResult;        

        /// <summary>
        /// This is the entry point. SetDetails reads the NwTestResult property rather than its
        /// argument, so that property must be set before SetDetails runs.
        /// </summary>
        public void SetNwTestResult(TestResult testResult)
        {            
            NwTestResult = testResult.NwTestResult;

            SetDetails(NwTestResult);            
        }

        /// <summary>
        /// VLanInfo and SeriesData are only ever appended to here. A second call adds the same VLAN
        /// rows again and a second series.
        /// </summary>
        public void SetDetails(NwTestResult nwTestResult)
        {
            // The match needs the trailing newline. Any other LinkStatus leaves CableType at its
            // previous value, which is null on a fresh model, and that falls through to the
            // Multigig picture below.
            if (NwTestResult.NetDiscInfo.LinkStatus.ToLower() == "connected\n")
            {
                // With no colon, index is -1, and the Substring call throws
                // ArgumentOutOfRangeException.
                int index = NwTestResult.NetDiscInfo.NetorkConnection.IndexOf(':');
                // The compared text is the first index-1 characters, so the character just before
                // the colon is dropped. For example, "WiFi :eth" gives "wifi" after ToLower.
                if (NwTestResult.NetDiscInfo.NetorkConnection.Substring(0,index-1).ToLower() == "wifi")
                {
                    CableType = "Wifi";
                }
                else
                    CableType = NwTestResult.NetDiscInfo.Port == "0" ? Resources.BaseT : Resources.Multigig;
            }

            // CableType is compared with the localized resource strings. The last branch therefore
            // covers Multigig as well as a CableType that was never set.
            if (CableType == "Wifi")
            {
                ImagePath = "/Twilight.Infrastructure;component/Resources/WiFiNew.png";
            }
            else if (CableType == Resources.BaseT)
            {
                ImagePath = "/Twilight.Infrastructure;component/Resources/BaseTNew.png";
            }
            else
            {
                ImagePath = "/Twilight.Infrastructure;component/Resources/MultigigNew.png";
            }


            // Int32.Parse throws on any nonempty FrameName that is not an integer, and the sum can
            // overflow on very large counts.
            if (NwTestResult.VLanInfo.VlanCount > 0)
            {
                int tot = 0;
                for (int j = 0; j < NwTestResult.VLanInfo.VLanIds.Count; j++)
                {
                    if (NwTestResult.VLanInfo.VLanIds[j].FrameName != "")
                    {
                        // FrameName holds a frame count as text. Empty entries are skipped in both loops,
                        // so they add to neither the total nor the chart.
                        tot = tot + Int32.Parse(NwTestResult.VLanInfo.VLanIds[j].FrameName);
                    }
                }

                for (int i = 0; i < NwTestResult.VLanInfo.VLanIds.Count; i++)
                {
                    if (NwTestResult.VLanInfo.VLanIds[i].FrameName != "")
                    {
                        VLANInfo vinfo = new VLANInfo();
                        vinfo.VLANId = NwTestResult.VLanInfo.VLanIds[i].VLanIdName;
                        vinfo.FrameName = NwTestResult.VLanInfo.VLanIds[i].FrameName;
                        // Integer division truncates. Counts 1 and 2 give tot 3, then 33 and 66,
                        // which sum to 99 rather than 100. If every nonempty count is "0", tot is
                        // 0 and each percentage is 0.
                        vinfo.Percentage = tot == 0 ? 0 : ((Int32.Parse(NwTestResult.VLanInfo.VLanIds[i].FrameName) * 100) / tot);                       
                        VLanInfo.Add(vinfo);
                    }
                }
                // One column series is added per call, even when every FrameName is empty and
                // VLanInfo has no rows.
                SeriesData.Add(AddSeries(VLanInfo));
            }

            DiscoveredDevicesCount = NwTestResult.NetDiscInfo.DeviceCount + NwTestResult.NetDiscInfo.TestProCount;

            // Name matching is exact and case-sensitive. A missing name gives an empty string, and
            // when a name is duplicated, the first entry wins.
            if (NwTestResult.SwitchData.SwitchDataParams.Count>0)
            {
                IsSwitchEnable = true;
                SystemName = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName=="System Name") ? NwTestResult.SwitchData.SwitchDataParams.Where(x=> x.SwitchDataParamName == "System Name").First().SwitchDataValueName : string.Empty;
                SwitchDetail = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Switch Detail") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Switch Detail").First().SwitchDataValueName : string.Empty;
                DeviceID = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Device ID") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Device ID").First().SwitchDataValueName : string.Empty;
                PortID = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Port Id") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Port Id").First().SwitchDataValueName : string.Empty;
                VLANID = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Vlan Id") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Vlan Id").First().SwitchDataValueName : string.Empty;
                PortCapabilities = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Port Capabilities") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Port Capabilities").First().SwitchDataValueName : string.Empty;
                IPv6Address = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "IPv6 Address") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "IPv6 Address").First().SwitchDataValueName : string.Empty;
                DeviceType = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Device Type") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Device Type").First().SwitchDataValueName : string.Empty;
                Duplex = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Duplex") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Duplex").First().SwitchDataValueName : string.Empty;
                AutoNeg = NwTestResult.SwitchData.SwitchDataParams.Exists(x => x.SwitchDataParamName == "Auto Negotiation") ? NwTestResult.SwitchData.SwitchDataParams.Where(x => x.SwitchDataParamName == "Auto Negotiation").First().SwitchDataValueName : string.Empty;
                // This keeps the whole parameter list, including names not copied to the fields
                // above.
                SwitchDataParam = NwTestResult.SwitchData.SwitchDataParams;
            }
        }

        /// <summary>
        /// The points come from the VLanInfo property, not from the info argument. Each VLAN id,
        /// parsed as a double, becomes the X value, and its percentage becomes the column height.
        /// </summary>
        public IRenderableSeriesViewModel AddSeries(List<VLANInfo> info)
        {
            var series = new ColumnRenderableSeriesViewModel();
            var dataSeries = new XyDataSeries<double>();
            // VLAN ids arrive in list order, not sorted by value, so unsorted X values must be
            // allowed.
            dataSeries.AcceptsUnsortedData = true;
            for (int i = 0; i < VLanInfo.Count; i++)
            {
                // Double.Parse follows the current culture and throws if a VLAN id is not numeric.
                dataSeries.Append(Double.Parse(VLanInfo[i].VLANId), VLanInfo[i].Percentage);
            }
            series.DataSeries = dataSeries;
            series.StrokeThickness = 1;
            series.AntiAliasing = true;
            // Columns are drawn up from zero, so each height equals its percentage.
            series.ZeroLineY = 0;

            return series;
        }
        public NwTestResult NwTestResult
        {
            get
            {
                return _nwTestResult;
            }
            set
            {
                SetProperty(ref _nwTestResult, value);
            }
        }

        public string CableType { get; set; }

        public int DiscoveredDevicesCount { get; set; }

        public string SystemName { get; set; }

        public string SwitchDetail { get; set; }

        public string DeviceID { get; set; }

        public string PortID { get; set; }

        public string VLANID { get; set; }

        public string PortCapabilities { get; set; }

        public string IPv6Address { get; set; }

        public string DeviceType { get; set; }

        public string Duplex { get; set; }

        public string AutoNeg { get; set; }

        public bool IsSwitchEnable { get; set; }

        public List<VLANInfo> VLanInfo { get; set; }

        public string ImagePath { get; set; }

        public ObservableCollection<IRenderableSeriesViewModel> SeriesData
        {
            get
            {
                return _seriesData;

            }
            set
            {
                this.SetProperty(ref _seriesData, value);

            }

        }
        public List<SwitchDataParam> SwitchDataParam
        {
            get { return this._switchDataParams; }
            set
            {
                SetProperty(ref _switchDataParams, value);
                
            }
        }



    }
}

namespace Twilight.Module.Presentation.NWResult
{
    /// <summary>
    /// The network test result page; its DataContext is an NwResultViewModel.
    /// </summary>
    public partial class NwResultView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Loads the control's XAML markup. It must run before any named element of the control is
        /// used.
        /// </summary>
        public NwResultView()
        {
            InitializeComponent();
        }
    }
}

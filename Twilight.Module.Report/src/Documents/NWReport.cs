/*
 * Builds the network test page of a PDF report by filling a MigraDoc document with tables taken
 * from an NwTestResult. CreateContent first writes the shared header rows through the base
 * template, then lays out a two-column outer table whose cells each hold a nested table: network
 * parameters, device information, ping results, Wi-Fi or switch details, access point lists, a
 * VLAN bar chart and a cable-type picture with device counts drawn on it. SetNetworkParameterTable
 * may set CableType, and later steps branch on that value, so the nested tables must be built in
 * the order SetMainTable uses. Text that is too wide for a narrow cell is broken up using the
 * static text measurer, which CreateContent creates before any table is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using Twilight.Module.Core.Models.Network;
using Twilight.Module.Report.Services;
using System.Windows.Forms.DataVisualization.Charting;
using Twilight.Infrastructure.Globalization;
using Globalization = Twilight.Infrastructure.Globalization;
using System.Windows.Media;
using PdfSharpCore.Drawing;

using Twilight.Infrastructure.Services;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace Twilight.Module.Report.Documents
{
    /// <summary>
    /// Report page for a network test result; it fills the document through CreateContent and
    /// returns itself as the page.
    /// </summary>
    public class NWReport : TestResultTemplate,IPDFPage
    {
        readonly IWiremapDrawing _wiremap;
        readonly IAppSettingService _appSetting;
        /// <summary>
        /// Connection kind as shown on the page. SetMainTable lowercases and compares it, so it
        /// must be non-null by then: either set by the caller or assigned by
        /// SetNetworkParameterTable when the link is reported as connected.
        /// </summary>
        public string CableType { get; set;}


        /// <summary>
        /// Working handle for the nested table currently being filled. Each Set method reassigns it
        /// first, so it only holds the last table built.
        /// </summary>
        Table _parameterTable;

        /// <summary>
        /// Static text measurer used by TooWide. It is shared by every instance and replaced on
        /// each CreateContent call, so the wrapping helpers only work after CreateContent has set
        /// it.
        /// </summary>
        static TextMeasurement tm;

        /// <summary>
        /// The image converter and app settings go to the base template; the base template's _image
        /// is what LoadImage uses to get the picture files.
        /// </summary>
        public NWReport(IImageConverter image, IWiremapDrawing wiremap, IAppSettingService appSetting)  : base(image, appSetting) 
        {
            _wiremap = wiremap;
            _appSetting = appSetting;
        }


        public override IPDFPage CreateContent(Document document)
        {
            // The section is taken before the base call, and all paragraphs and tables added later
            // in this method go into this same section object.
            var section = document.LastSection;

            base.CreateContent(document);


            // Four header rows follow, and each pairs two label/value entries: a localized
            // resource label followed by the value from TestResult or its device info.
            SetCommonTable(document);
            InsertCommonTable(Globalization.Resources.TestTime, TestResult.TestTime.ToString(), Globalization.Resources.Model, TestResult.LocalDeviceInfo.InstrumentType);
            InsertCommonTable(Globalization.Resources.Project,
                TestResult.Project, Globalization.Resources.SerialNo, TestResult.LocalDeviceInfo.SerialNo);
            InsertCommonTable(Globalization.Resources.Profile,
                TestResult.Profile, Globalization.Resources.DeviceSoftware, TestResult.LocalDeviceInfo.SWVersion);
            InsertCommonTable(Globalization.Resources.Operator, TestResult.Operator, Globalization.Resources.CalibrationDate,
                TestResult.LocalDeviceInfo.CalibrationDate.ToLongDateString());


            // Three empty paragraphs act as vertical space between the header table and the main
            // table.
            section.AddParagraph();
            section.AddParagraph();
            section.AddParagraph();

            // The measurer must exist before SetMainTable runs, because AdjustIfTooWideToFitIn
            // measures words through it. It uses a 2000 by 2000 point measuring context and a
            // clone of the Normal style's font, so widths match the body text.
            tm = new TextMeasurement(XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards), document.Styles["Normal"].Font.Clone());
            SetMainTable(section);
      
            return this;
        }
      

        /// <summary>
        /// Lays out the page body as a two-column grid. Rows that receive no content serve as
        /// vertical spacers between the content rows.
        /// </summary>
        void SetMainTable(Section section)
        {
            var table = section.AddTable();
            // Two 10 cm outer columns. Every nested table below goes into cell 0 or cell 1 of some
            // row.
            table.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Center; ;
            table.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Center; ;
            
            var row = table.AddRow();
            row.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top;

            // The parameter table must be built first, because it may set CableType, and the
            // Wi-Fi, switch, image and VLAN branches below all read CableType.
            SetNetworkParameterTable(row.Cells[0].Elements.AddTable(), TestResult.NwTestResult);
            SetDeviceInformation(row.Cells[1].Elements.AddTable(), TestResult.NwTestResult);

            // new row for ping results
            row = table.AddRow();

            row = table.AddRow();
            // Each ping entry gets its own outer cell, starting at cell 0. With one entry it goes
            // to cell 0, and with no entries this row stays empty.
            if (TestResult.NwTestResult.PingInfos.Count == 1)
            {
                SetPingInfo(row.Cells[0].Elements.AddTable(), TestResult.NwTestResult.PingInfos.First());
            }
            else
            {
                for (var i = 0; i < TestResult.NwTestResult.PingInfos.Count; ++i)
                {
                    SetPingInfo(row.Cells[i].Elements.AddTable(), TestResult.NwTestResult.PingInfos[i]);
                }
            }

            row = table.AddRow();

            row = table.AddRow();
            // This row holds the cable picture or the Wi-Fi or switch detail. Because of the
            // "wifi" checks, cell 1 gets either the current Wi-Fi table or the switch table, never
            // both.
            row = table.AddRow();
            
            // CableType is compared case-insensitively against "wifi", so the "Wifi" value set by
            // SetNetworkParameterTable matches.
            if(CableType.ToLower()== "wifi")
                SetCurrentWifiDetail(row.Cells[1].Elements.AddTable(), TestResult.NwTestResult);

            // The cable picture appears here only when there are no VLANs. When there are VLANs,
            // SetVlanPlot puts the picture beside the chart instead, so the picture is shown once
            // in either case.
            if (TestResult.NwTestResult.VLanInfo.VlanCount == 0)
            {
                row.Cells[0].AddParagraph(CableType);
                row.Cells[0].Style = "Subtitle";
                LoadImage(row.Cells[0], TestResult.NwTestResult);
            }
            // Switch details are shown only for a wired connection that reported at least one
            // switch parameter.
            if ((TestResult.NwTestResult.SwitchData.ParamCount > 0) && (CableType.ToLower() !="wifi"))
            {
                SetSwitchDetail(row.Cells[1].Elements.AddTable(), TestResult.NwTestResult);
            }

            row = table.AddRow();



            row = table.AddRow();
            // The last content row. With Wi-Fi, the access point list is split across both cells.
            // If VLANs exist too, the VLAN plot is added to cell 0 below the first AP table.
            row = table.AddRow();
            if (CableType.ToLower() == "wifi")
            {
                SetWifiAps(row.Cells[0].Elements.AddTable(), TestResult.NwTestResult);
                SetWifiAps2(row.Cells[1].Elements.AddTable(), TestResult.NwTestResult);
            }
            if (TestResult.NwTestResult.VLanInfo.VlanCount > 0)
            {
                SetVlanPlot(row.Cells[0].Elements.AddTable(), TestResult.NwTestResult);
            }


        }

        /// <summary>
        /// Two-column table of connection type, LAN speed, discovery mode and discovered device
        /// count. As a side effect it may set CableType.
        /// </summary>
        void SetNetworkParameterTable(Table table,NwTestResult NwTestresult)
        {
            _parameterTable = table;

            _parameterTable.Rows.Height = Unit.FromPoint(12);

            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;

            var row = _parameterTable.AddRow();
            // The title row is 24 points tall, double the 12-point default, and MergeRight = 1
            // makes it span both columns.
            row.Height = Unit.FromPoint(24);
            row.Cells[0].AddParagraph(Globalization.Resources.NetworkParameters).Style = "Subtitle";
            row.Cells[0].MergeRight = 1;

            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.ConnectionType);
            row.Cells[0].Style = "Bold";

            //connection name string process

            if (NwTestresult.NetDiscInfo.LinkStatus.ToLower() == "connected\n")
            {
                // Reached only when LinkStatus, lowercased, equals "connected" followed by a
                // newline. Otherwise the connection type cell stays empty and CableType keeps its
                // earlier value. The name is cut one character before the first ':', so the
                // connection text must contain a colon with at least one character before it. For
                // example, "Wifi :x" has the colon at 5 and gives "Wifi".
                var index = NwTestresult.NetDiscInfo.NetorkConnection.IndexOf(':');
                string connectionName = NwTestresult.NetDiscInfo.NetorkConnection.Substring(0, index - 1);

                if(connectionName.ToLower() == "wifi")
                {
                    
                    // A Wi-Fi link shows the raw connection name, while a wired link shows a
                    // localized cable type.
                    CableType = "Wifi";
                    row.Cells[1].AddParagraph(connectionName);
                }
                else
                {

                    // Port "0" means BaseT and any other port means Multigig. LoadImage later
                    // compares CableType against these same resource strings to pick the picture.
                    CableType = NwTestresult.NetDiscInfo.Port == "0" ? Globalization.Resources.BaseT : Globalization.Resources.Multigig;
                    row.Cells[1].AddParagraph(CableType);
                }

            }

            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.LANSpeed);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(NwTestresult.NetworkSpeed);

            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.NetworkDiscoveryMode);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(NwTestresult.Limit.NetworkDiscMode.ToString());

            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.DiscoveredDevices);
            row.Cells[0].Style = "Bold";
            // The count shown is the sum of ordinary discovered devices and TestPro devices, the
            // same total that LoadImage draws on the picture.
            row.Cells[1].AddParagraph((NwTestresult.NetDiscInfo.DeviceCount + NwTestresult.NetDiscInfo.TestProCount).ToString());

        }

        /// <summary>
        /// Two-column table pairing eight localized labels with the matching DevInfo strings, one
        /// row each, under a merged title row.
        /// </summary>
        void SetDeviceInformation(Table table, NwTestResult NwTestresult)
        {
            _parameterTable = table;

            _parameterTable.Rows.Height = Unit.FromPoint(12);

            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;

            var row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.DeviceInformation).Style = "Subtitle";
            row.Height = Unit.FromPoint(24);
            row.Cells[0].MergeRight = 1;

            var row1 = _parameterTable.AddRow();
            row1.Cells[0].AddParagraph(Globalization.Resources.IPAddress);
            row1.Cells[0].Style = "Bold";
            row1.Cells[1].AddParagraph(NwTestresult.DevInfo.IP);

            var row2 = _parameterTable.AddRow();
            row2.Cells[0].AddParagraph(Globalization.Resources.SubnetMask);
            row2.Cells[0].Style = "Bold";
            row2.Cells[1].AddParagraph(NwTestresult.DevInfo.Subnet);

            var row3 = _parameterTable.AddRow();
            row3.Cells[0].AddParagraph(Globalization.Resources.DefaultGateway);
            row3.Cells[0].Style = "Bold";
            row3.Cells[1].AddParagraph(NwTestresult.DevInfo.Gateway);

            var row4 = _parameterTable.AddRow();
            row4.Cells[0].AddParagraph(Globalization.Resources.DNS1);
            row4.Cells[0].Style = "Bold";
            row4.Cells[1].AddParagraph(NwTestresult.DevInfo.DNSDomain);
            var row5 = _parameterTable.AddRow();
            row5.Cells[0].AddParagraph(Globalization.Resources.DNS2);
            row5.Cells[0].Style = "Bold";
            row5.Cells[1].AddParagraph(NwTestresult.DevInfo.DNSServer);

            var row6 = _parameterTable.AddRow();
            row6.Cells[0].AddParagraph(Globalization.Resources.DHCPServer);
            row6.Cells[0].Style = "Bold";
            row6.Cells[1].AddParagraph(NwTestresult.DevInfo.DHCPServer);

            var row7 = _parameterTable.AddRow();
            row7.Cells[0].AddParagraph(Globalization.Resources.NetworkSpeed);
            row7.Cells[0].Style = "Bold";
            row7.Cells[1].AddParagraph(NwTestresult.DevInfo.NetworkSpeed);

            var row8 = _parameterTable.AddRow();
            row8.Cells[0].AddParagraph(Globalization.Resources.DuplexMode);
            row8.Cells[0].Style = "Bold";
            row8.Cells[1].AddParagraph(NwTestresult.DevInfo.Duplex);
        }


        /// <summary>
        /// Shows the connected Wi-Fi network's SSID, signal level in dBm and channel. Its row
        /// labels are literal text, not localized resources.
        /// </summary>
        void SetCurrentWifiDetail(Table table, NwTestResult NwTestresult)
        {
            _parameterTable = table;

            _parameterTable.Rows.Height = Unit.FromPoint(12);

            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;

            var row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.WifiDetails).Style = "Subtitle";
            row.Height = Unit.FromPoint(24);
            row.Cells[0].MergeRight = 1;

            var row1 = _parameterTable.AddRow();
            row1.Cells[0].AddParagraph("SSID");
            row1.Cells[0].Style = "Bold";
            row1.Cells[1].AddParagraph(NwTestresult.Wifi.SsId);

            var row2 = _parameterTable.AddRow();
            row2.Cells[0].AddParagraph("dBm");
            row2.Cells[0].Style = "Bold";
            row2.Cells[1].AddParagraph(NwTestresult.Wifi.DBM);

            var row3 = _parameterTable.AddRow();
            row3.Cells[0].AddParagraph("Channel");
            row3.Cells[0].Style = "Bold";
            row3.Cells[1].AddParagraph(NwTestresult.Wifi.Channel);
        }

        /// <summary>
        /// First half of the access point list. Aps, ApChannels and ApDBMs are read with the same
        /// index, so they are parallel lists with at least ApCount entries each.
        /// </summary>
        void SetWifiAps(Table table, NwTestResult NwTestresult)
        {

            _parameterTable = table;

            _parameterTable.Rows.Height = Unit.FromPoint(12);
            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            // The channel and dBm columns are only 2 cm wide, which is why channel text goes
            // through AdjustIfTooWideToFitIn.
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;

            var row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.ApsDetails).Style = "Subtitle";
            row.Height = Unit.FromPoint(24);
            // MergeRight = 2 makes the title span all three columns.
            row.Cells[0].MergeRight = 2;


            row = _parameterTable.AddRow();
            row.Height = Unit.FromPoint(20);

            row.Cells[0].AddParagraph("SSID").Style = "Subtitle";
            row.Cells[0].Style = "Bold";

            row.Cells[1].AddParagraph("Ch").Style = "Subtitle";
            row.Cells[1].Style = "Bold";


            row.Cells[2].AddParagraph("dBm").Style = "Subtitle";
            row.Cells[2].Style = "Bold";




            // Integer halving puts the smaller half here. For example, with ApCount 5 this table
            // shows entries 0 and 1, and SetWifiAps2 shows entries 2 to 4. With ApCount 1, this
            // table has only its headers.
            for (int i = 0; i < NwTestresult.Wifi.ApCount/2; i++)
            {
                row = _parameterTable.AddRow();
                row.Cells[0].AddParagraph(NwTestresult.Wifi.Aps[i].ApName);



                row.Cells[1].AddParagraph(AdjustIfTooWideToFitIn(row.Cells[1], NwTestresult.Wifi.ApChannels[i].ApChannelName));
                row.Cells[2].AddParagraph(NwTestresult.Wifi.ApDBMs[i].ApDBMName);

            }

        }



        /// <summary>
        /// Second half of the access point list, from ApCount / 2 up to ApCount. It has column
        /// headers but no title row, so it sits beside the first table under that table's title.
        /// </summary>
        void SetWifiAps2(Table table, NwTestResult NwTestresult)
        {

            _parameterTable = table;

            _parameterTable.Rows.Height = Unit.FromPoint(12);
            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Center;


            var row = _parameterTable.AddRow();
            row.Height = Unit.FromPoint(20);
            row.Cells[0].AddParagraph("SSID").Style = "Subtitle";
            row.Cells[0].Style = "Bold";

            row.Cells[1].AddParagraph("Ch").Style = "Subtitle";
            row.Cells[1].Style = "Bold";


            row.Cells[2].AddParagraph("dBm").Style = "Subtitle";
            row.Cells[2].Style = "Bold";

            // The start index matches the end bound in SetWifiAps, so every entry appears exactly
            // once across the two tables.
            for (int i = NwTestresult.Wifi.ApCount / 2; i < NwTestresult.Wifi.ApCount; i++)
            {
                row = _parameterTable.AddRow();
                row.Cells[0].AddParagraph(NwTestresult.Wifi.Aps[i].ApName);

                row.Cells[1].AddParagraph(AdjustIfTooWideToFitIn(row.Cells[1], NwTestresult.Wifi.ApChannels[i].ApChannelName));
                row.Cells[2].AddParagraph(NwTestresult.Wifi.ApDBMs[i].ApDBMName);

            }

        }






        /// <summary>
        /// One two-column table per ping target. The host is shown in the merged title, and sent,
        /// received, lost and timing values are shown as the strings held in PingInfo.
        /// </summary>
        void SetPingInfo(Table table, PingInfo pingInfo)
        {
            _parameterTable = table;

            _parameterTable.Rows.Height = Unit.FromPoint(12);

            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;
            

            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;

            var row = _parameterTable.AddRow();
            // The title reads like "PingTest (host)", using the localized PingTest text.
            row.Cells[0].AddParagraph(Globalization.Resources.PingTest + "" + " (" + pingInfo.Host + ")").Style = "Subtitle";
            row.Height = Unit.FromPoint(24);
            row.Cells[0].MergeRight = 1;

            
            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.URL);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.HostName.ToString());

            
            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.Request);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.PackateSend);

           
            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.Replies);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.PackateReceived);

          
            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.Error);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.PackateLoss);

         
            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.CurrentResponseTime);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.CurResponseTime);

            

            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.AverageTime);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.AverageTime);

          
            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.Maximum);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.MaxTime);

            row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.Minimum);
            row.Cells[0].Style = "Bold";
            row.Cells[1].AddParagraph(pingInfo.MinTime);



        }

        /// <summary>
        /// Lists every switch parameter as a name/value row under a merged title. Values are
        /// wrapped to the 4 cm value column.
        /// </summary>
        void SetSwitchDetail(Table table,NwTestResult NwTestResult)
        {
            _parameterTable = table;

            _parameterTable.Rows.Height = Unit.FromPoint(12);

            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            _parameterTable.Borders.Visible = true;

            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;

            var row = _parameterTable.AddRow();
            row.Height = Unit.FromPoint(24);
            row.Cells[0].AddParagraph(Globalization.Resources.SwitchDetail).Style = "Subtitle";
            row.Cells[0].MergeRight = 1;
            foreach (var rowOfSwitchDatanameandvalues in NwTestResult.SwitchData.SwitchDataParams)
            {
                // A row is added for every parameter, so the table has one title row plus
                // SwitchDataParams.Count rows.
                row = _parameterTable.AddRow();
                if (NwTestResult.SwitchData.SwitchDataParams.Count > 0)
                {


                    row.Cells[0].AddParagraph(rowOfSwitchDatanameandvalues.SwitchDataParamName);
                    row.Cells[0].Style = "Bold";
                    // The cell is passed in so the wrapper can read its column width and border
                    // widths.
                    row.Cells[1].AddParagraph(AdjustIfTooWideToFitIn(row.Cells[1], rowOfSwitchDatanameandvalues.SwitchDataValueName));

                }
            }
            
        }

        /// <summary>
        /// Function to make a single words fit into a cell
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="text">String to fit</param>
        /// <returns>String fitted vertical!</returns>

        static string AdjustIfTooWideToFitIn(Cell cell, string text)
        {
            // The usable width is the column width minus the table border width and the cell
            // border width. For example, a 2 cm column leaves slightly under 2 cm for text.
            Column column = cell.Column;
            Unit availableWidth = column.Width - column.Table.Borders.Width - cell.Borders.Width;

            // Words are split on single spaces, and duplicates are removed, because
            // StringBuilder.Replace below already replaces every occurrence of a word at once. The
            // query is lazy and is evaluated by the foreach loop, which reads the static measurer.
            IEnumerable<string> fittingIssues = (from s in text.Split(" ".ToCharArray()).Distinct()
                                                 where TooWide(s, availableWidth)
                                                 select s);
            StringBuilder sb = new StringBuilder(text);
            foreach (string fittingIssue in fittingIssues)
            {
                string fitted = MakeFit(fittingIssue, availableWidth);
                // Each word that is too wide is swapped for its broken form. Words that fit are
                // left unchanged, and so is their spacing.
                sb.Replace(fittingIssue, fitted);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Compares the rendered width of the word in the Normal font, in points, with the
        /// available width in points. It relies on tm having been set by CreateContent.
        /// </summary>
        static bool TooWide(string word, Unit width)
        {
            return (tm.MeasureString(word, UnitType.Point).Width > width.Point);
        }

        /// <summary>
        /// Greedy breaking: characters are added to the current piece until the next one would make
        /// it too wide. The piece is then written out, followed by '\r', and a new piece starts
        /// with that character. For example, if three characters fit, "ABCDEFG" becomes
        /// "ABC\rDEF\rG". An empty word returns an empty string.
        /// </summary>
        static string MakeFit(string word, Unit width)
        {

            StringBuilder sb = new StringBuilder();
            string fitted = string.Empty;
            foreach (char ch in word)
            {
                if (TooWide(fitted + ch, width))
                {
                    sb.Append(fitted);
                    sb.Append('\r');
                    fitted = ch.ToString();
                }
                else
                    fitted += ch;
            }
            // The last partial piece is never written out inside the loop, so it is appended here.
            sb.Append(fitted);
            return sb.ToString();
        }

        /// <summary>
        /// Builds a two-column block: a column chart of each VLAN's share of frames in the 6 cm
        /// cell, and the cable picture in the 4 cm cell.
        /// </summary>
        void SetVlanPlot(Table table, NwTestResult NwTestresult)
        {
            _parameterTable = table;

            _parameterTable.Rows.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;

            _parameterTable.AddColumn(Unit.FromCentimeter(6)).Format.Alignment = ParagraphAlignment.Center;
            _parameterTable.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Center;

            var row = _parameterTable.AddRow();
            row.Cells[0].AddParagraph(Globalization.Resources.VLANDiscovery);
            row.Cells[0].Style = "Subtitle";
            // The second title cell shows CableType above the cable picture.
            row.Cells[1].AddParagraph(CableType);
            row.Cells[1].Style = "Subtitle";

             // An empty spacer row. The chart and the picture go in the row after it.
             row = _parameterTable.AddRow();


            row = _parameterTable.AddRow();
            // GetTempFileName creates an empty temporary file. The chart image is then saved over
            // it and referenced by its path.
            string fileName = Path.GetTempFileName();
            Chart c1 = new Chart();
            ChartArea ca = c1.ChartAreas.Add("area");
            // The chart size is in pixels: 150 wide and 200 tall.
            c1.Height = 200;
            c1.Width = 150;
            
           
           
            ca.AxisX.Title = Globalization.Resources.VlanIds;
            ca.AxisY.Title = Globalization.Resources.Percentage;
           

            // Each point is added with AddY only, so bars appear in the order of VLanIds.
            var s1 = new Series() { ChartType = SeriesChartType.Column };
            var TotalvLanCount = 0;
            // Empty frame entries are skipped in both loops. Counts are parsed and summed as int.
            // If every entry is empty, no point is added and no division happens.
            for (int i = 0; i < NwTestresult.VLanInfo.VLanIds.Count; i++)
            {
                // FrameName holds a frame count as text. Any non-empty value must parse as an int,
                // or int.Parse throws.
                if (NwTestresult.VLanInfo.VLanIds[i].FrameName != "")
                {
                    TotalvLanCount += int.Parse(NwTestresult.VLanInfo.VLanIds[i].FrameName);
                }
            }

            // Second pass: each bar is that VLAN's percentage of the total computed in the first
            // pass.
            for (int i = 0; i < NwTestresult.VLanInfo.VLanIds.Count; i++)
            {
                if (NwTestresult.VLanInfo.VLanIds[i].FrameName != "")
                {
                    // Multiplying before dividing keeps precision in integer arithmetic, and the
                    // result is truncated. For example, counts 30 and 10 give a total of 40, so
                    // the bars are 3000/40 = 75 and 1000/40 = 25.
                    s1.Points.AddY(TotalvLanCount == 0 ? 0 : (int.Parse(NwTestresult.VLanInfo.VLanIds[i].FrameName) * 100)/TotalvLanCount);

                }
            }
            
            c1.Series.Add(s1);

            // The chart is written as JPEG to the temporary path and then placed into the cell as
            // an image from that file.
            c1.SaveImage(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            row.Cells[0].Add(new MigraDocCore.DocumentObjectModel.Shapes.Image { Source = ImageSource.FromFile(fileName) });

            //CableType Graphic
            LoadImage(row.Cells[1], NwTestresult);


        }

        /// <summary>
        /// Draws the total device count and the TestPro count onto a cable-type picture, saves it
        /// to a temporary file and adds it to the given cell.
        /// </summary>
        void LoadImage(Cell imageCell, NwTestResult NwTestresult)
        {
            // The total includes TestPro devices, matching the Discovered Devices row.
            String numberOfDevices = (NwTestresult.NetDiscInfo.DeviceCount+ NwTestresult.NetDiscInfo.TestProCount).ToString();
            String numberOfTestPro = NwTestresult.NetDiscInfo.TestProCount.ToString();

            // Text positions are pixel coordinates on the bitmap. Both numbers are drawn at y =
            // 200, at x = 30 and x = 110.
            var devicesPoint = new PointF(30f, 200f);
            var testProPoint = new PointF(110f, 200f);
            String fileName = Path.GetTempFileName();

            Bitmap bit;
            // The choice uses exact string equality with the localized BaseT and Multigig
            // resources. Any other value, including "Wifi", selects the Wi-Fi picture.
            if (CableType == Globalization.Resources.BaseT)
                bit = new Bitmap(_image.GetTempFileFromURI(@"pack://application:,,,/Twilight.Infrastructure;component/Resources/BaseTSmall.png"));
            else if (CableType == Globalization.Resources.Multigig)
                bit = new Bitmap(_image.GetTempFileFromURI(@"pack://application:,,,/Twilight.Infrastructure;component/Resources/MultigigSmall.png"));
            else
                bit = new Bitmap(_image.GetTempFileFromURI(@"pack://application:,,,/Twilight.Infrastructure;component/Resources/WiFiSmall.png"));
            // The graphics object and font are disposed once both numbers are drawn, before the
            // bitmap is saved.
            using (var g = Graphics.FromImage(bit))
            using (var f = new System.Drawing.Font("Arial", 10))
            {
                // White 10-point Arial text is drawn directly onto the picture.
                g.DrawString(numberOfDevices, f, System.Drawing.Brushes.White, devicesPoint);
                g.DrawString(numberOfTestPro, f, System.Drawing.Brushes.White, testProPoint);

            }

            // The edited bitmap overwrites the temporary file, and that file path is what the
            // image paragraph refers to.
            bit.Save(fileName);
            imageCell.Elements.AddParagraph().AddImage(ImageSource.FromFile(fileName));
        }

    }
}

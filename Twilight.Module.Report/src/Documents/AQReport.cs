/*
 * Builds the PDF body for an AQ network test result with MigraDoc, appending everything to the
 * document's last section. The base template first writes the header and footer. This class then
 * adds a summary table, a wiremap picture, an optional length line and an SNR table. When a PSE
 * was detected, it also adds a PoE table and a compliance line. The SNR and PoE tables are kept in
 * fields between the method that creates each table and the methods that add its rows, so a table
 * must exist before rows are inserted.
 */
using GALRILOR.TestPro.DatabaseManagement;
using MigraDocCore.DocumentObjectModel;
using System;
using System.Collections.Generic;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Converters;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Models.NetworkTest;
using Twilight.Module.Report.Services;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace Twilight.Module.Report.Documents
{
    public class AQReport : TestResultTemplate, IPDFPage
    {
        /// <summary>
        /// Stays null until SetSNRTable runs; InsertSNRTable adds rows to whatever table this
        /// holds.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Tables.Table _snrTable;
        /// <summary>
        /// Stays null until SetPOETable runs, and is only set when a PSE was detected;
        /// InsertPOETable depends on it.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Tables.Table _poeTable;
        private readonly IWiremapDrawing _wiremap;
        private readonly IAppSettingService _appSetting;

        /// <summary>
        /// The converter and settings also go to the base class for the header logo and footer
        /// contact; this class keeps its own settings reference to read the length options.
        /// </summary>
        public AQReport(IImageConverter image, IWiremapDrawing wiremap, IAppSettingService appSetting) : base(image, appSetting)
        {
            _wiremap = wiremap;
            _appSetting = appSetting;
        }

        /// <summary>
        /// section is taken before base.CreateContent, but both use document.LastSection, so
        /// header, footer and body share one section. The base call throws ArgumentNullException
        /// when TestResult is unset, before any body content is added. Steps run top to bottom in
        /// page order.
        /// </summary>
        public override IPDFPage CreateContent(Document document)
        {
            var section = document.LastSection;
            base.CreateContent(document);

            // SetCommonTable has to come first because each InsertCommonTable call adds a row,
            // with two label/value pairs, to the table it creates.
            SetCommonTable(document);
            InsertCommonTable(Resources.TestTime, TestResult.TestTime.ToString(), Resources.Limit, "IEEE 802.3");

            InsertCommonTable(Resources.Project,  
                TestResult.Project, Resources.SerialNo, Resources.Local + ": " + TestResult.LocalDeviceInfo.SerialNo);

            InsertCommonTable(Resources.Profile, TestResult.Profile, 
                Resources.DeviceSoftware, TestResult.LocalDeviceInfo.SWVersion);

            InsertCommonTable(Resources.Operator, TestResult.Operator, 
                Resources.CalibrationDate, TestResult.LocalDeviceInfo.CalibrationDate.ToLongDateString());

            section.AddParagraph();

            SetWiremapImg(section);
            section.AddParagraph();

            // The length line appears only when the length setting is on. Length is treated as
            // metres and multiplied by GlobalConstants.M2FT_CONSTANT when feet are selected; both
            // forms use two decimals.
            if (_appSetting.IsNetworkTestLength)
            {
                if (_appSetting.IsLengthFeet)
                {
                    section.AddParagraph(Resources.ApproximateLength + " : " + (TestResult.AQTestResult.Length * GlobalConstants.M2FT_CONSTANT).ToString("0.00") + " ft", "CenterNormal");
                }
                else
                {
                    section.AddParagraph(Resources.ApproximateLength + " : " + TestResult.AQTestResult.Length.ToString("0.00") + " m", "CenterNormal");
                }
            }
            section.AddParagraph();

            // SetSNRTable both creates the table and fills it from SNRResults, so no separate
            // insert calls follow.
            section.AddParagraph(Resources.SNR, "Heading1");
            SetSNRTable(section);

            // With no PSE detected, the whole PoE block is left out, including its heading and
            // compliance line. Enum fields are shown by their description text; power values use
            // two decimals and current uses three.
            if (TestResult.AQTestResult.PoEResult.IsPseDetected)
            {
                section.AddParagraph();

                section.AddParagraph(Resources.POE, "Heading1");
                SetPOETable(section);

                InsertPOETable(Resources.PSEType, new EnumDescriptionTypeConverter<PSEType>().GetDescription(TestResult.AQTestResult.PoEResult.PSEType));
                InsertPOETable(Resources.PDClass, new EnumDescriptionTypeConverter<PDClass>().GetDescription(TestResult.AQTestResult.PoEResult.PDClass));
                InsertPOETable(Resources.CablePairing, new EnumDescriptionTypeConverter<PoECablePairing>().GetDescription(TestResult.AQTestResult.PoEResult.CablePairing));
                InsertPOETable(Resources.AllocatedPower, TestResult.AQTestResult.PoEResult.PSEAllocPwr.ToString("0.00") + " W");
                InsertPOETable(Resources.Voltage, TestResult.AQTestResult.PoEResult.Voltage.ToString("0.00") + " V");
                InsertPOETable(Resources.Current, TestResult.AQTestResult.PoEResult.Current.ToString("0.000") + " A");
                InsertPOETable(Resources.RealPower, TestResult.AQTestResult.PoEResult.Power.ToString("0.00") + " W");

                section.AddParagraph();
                // The PD class and measured power decide which compliance text, if any, is
                // printed; an empty string still adds an empty paragraph.
                section.AddParagraph(GetPOECompliantString(TestResult.AQTestResult.PoEResult.PDClass, TestResult.AQTestResult.PoEResult.Power));
            }
            return this;
        }

        /// <summary>
        /// Copies each wire result into the drawing model: the label, both fault distances and the
        /// connections, each cast to WireData.Connection. The drawing is requested as four copper
        /// pairs without shield. Its last flag is true whenever the wiremap result is anything but
        /// Pass. The returned value is handed to ImageSource.FromFile as a file path and placed in
        /// a centred empty paragraph.
        /// </summary>
        private void SetWiremapImg(Section section)
        {
            WiremapData wiremapData = new WiremapData();
            wiremapData.WireDatas = new WireDatas();
            for (int i = 0; i < TestResult.AQTestResult.WiremapResult.WireResults.Count; i++)
            {
                WireData wireData = new WireData();
                var wireResult = TestResult.AQTestResult.WiremapResult.WireResults[i];

                wireData.Label = wireResult.Label;
                wireData.LocalFaultDistance = wireResult.LocalFaultDistance;
                wireData.RemoteFaultDistance = wireResult.RemoteFaultDistance;
                
                wireData.WireConnections.AddRange(wireResult.ConnectingWires.ConvertAll<WireData.Connection>(x => (WireData.Connection)x));

                wiremapData.WireDatas.Add(wireData);
            }

            var bitmap = _wiremap.GetWiremapDrawing(wiremapData, false, false,
                Models.DrawWireType.Copper4PairsNoShield, TestResult.AQTestResult.WiremapResult.Result != Core.Models.ResultType.Pass);
            section.AddParagraph(string.Empty, "CenterNormal").AddImage(ImageSource.FromFile(bitmap));
        }

        /// <summary>
        /// Two bordered 3 cm columns with no header row; all rows come from InsertPOETable.
        /// </summary>
        private void SetPOETable(Section section)
        {
            _poeTable = section.AddTable();
            _poeTable.Borders.Visible = true;
            _poeTable.AddColumn(Unit.FromCentimeter(3.0d)).Format.Alignment = ParagraphAlignment.Center;
            _poeTable.AddColumn(Unit.FromCentimeter(3.0d)).Format.Alignment = ParagraphAlignment.Center;
        }

        /// <summary>
        /// Adds one bold label and plain value row; SetPOETable must have run first.
        /// </summary>
        protected void InsertPOETable(string type, string value)
        {
            var row = _poeTable.AddRow();
            row.Cells[0].AddParagraph(type);
            row.Cells[0].Style = "Bold";

            row.Cells[1].AddParagraph(value);
            row.Cells[1].Style = "Normal";
        }

        /// <summary>
        /// Decides pass or fail for each SNR result and writes one table row. Disconnected results
        /// and unlisted speeds fail. At 100M and 1G a connected result passes with no limit, so the
        /// limit stays null. At 2.5G, 5G and 10G the result fails when WorstSNR is below Limit. For
        /// example, a WorstSNR of 20.0 against a limit of 22.5 gives a dev of -2.5 and a fail.
        /// </summary>
        private void ParseSNRResults()
        {
            foreach (var result in TestResult.AQTestResult.SNRResults)
            {
                bool isPass;
                double? limit = null;

                if (result.IsConnected)
                {
                    switch (result.ConnectionSpeed)
                    {
                        case NetworkConnectionSpeed.Speed_100M:
                        case NetworkConnectionSpeed.Speed_1G:
                            isPass = result.IsConnected;
                            break;
                        case NetworkConnectionSpeed.Speed_2_5G:
                        case NetworkConnectionSpeed.Speed_5G:
                        case NetworkConnectionSpeed.Speed_10G:
                            limit = result.Limit;
                            // If Limit is null, dev is null and dev < 0 is false, so the result
                            // passes.
                            var dev = result.WorstSNR - limit;
                            if (dev < 0)
                                isPass = false;
                            else
                                isPass = result.IsConnected;
                            break;
                        default:
                            isPass = false;
                            break;
                    }
                }
                else
                {
                    isPass = false;
                }

                // The speed is shown by its enum description; the four pair values go through
                // unchanged for per-cell formatting.
                InsertSNRTable(new EnumDescriptionTypeConverter<NetworkConnectionSpeed>().GetDescription(result.ConnectionSpeed),
                    isPass, limit, result.PairA, result.PairB, result.PairC, result.PairD);
            }
        }

        /// <summary>
        /// Creates seven columns: speed, result, limit and one per wire pair. It then writes the
        /// bold header row and fills the data rows through ParseSNRResults, so data rows always
        /// follow the header.
        /// </summary>
        protected void SetSNRTable(Section section)
        {
            _snrTable = section.AddTable();
            _snrTable.Borders.Visible = true;
            _snrTable.AddColumn(Unit.FromCentimeter(3.0d)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(3.0d)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5d)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5d)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5d)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5d)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5d)).Format.Alignment = ParagraphAlignment.Center;

            var row = _snrTable.AddRow();
            row.Cells[0].AddParagraph(Resources.NetworkSpeed);
            row.Cells[0].Style = "Bold";

            row.Cells[1].AddParagraph(Resources.Result);
            row.Cells[1].Style = "CenterBold";

            row.Cells[2].AddParagraph(Resources.Limit);
            row.Cells[2].Style = "CenterBold";

            row.Cells[3].AddParagraph(Resources.Pair + " 12\n(dB)");
            row.Cells[3].Style = "CenterBold";

            row.Cells[4].AddParagraph(Resources.Pair + " 36\n(dB)");
            row.Cells[4].Style = "CenterBold";

            row.Cells[5].AddParagraph(Resources.Pair + " 45\n(dB)");
            row.Cells[5].Style = "CenterBold";

            row.Cells[6].AddParagraph(Resources.Pair + " 78\n(dB)");
            row.Cells[6].Style = "CenterBold";

            ParseSNRResults();
        }

        /// <summary>
        /// With a null limit, String.Format gives an empty cell, and every pair difference is null,
        /// so no pair turns red. The result cell is green for pass and red for fail.
        /// </summary>
        protected void InsertSNRTable(string rate, bool isPass, double? limit,
            double? pairA, double? pairB, double? pairC, double? pairD)
        {
            var row = _snrTable.AddRow();
            row.Cells[0].AddParagraph(rate);
            row.Cells[0].Style = "Normal";

            row.Cells[1].AddParagraph(isPass ? Resources.Pass : Resources.Fail);
            row.Cells[1].Style = isPass ? "GreenCenterNormal" : "RedCenterNormal";

            row.Cells[2].AddParagraph(String.Format("{0:0.0}", limit));
            row.Cells[2].Style = "RightNormal";

            // A pair at or above 26.0 leaves the cell blank but still gets its colour from the
            // limit test. For example, 21.3 against a limit of 22.0 shows "21.3" in red, while
            // 27.0 shows nothing in plain style.
            row.Cells[3].AddParagraph(pairA >= 26.0 ? "" : String.Format("{0:0.0}", pairA));
            row.Cells[3].Style = (pairA - limit) < 0.0 ? "RedRightNormal" : "RightNormal";

            row.Cells[4].AddParagraph(pairB >= 26.0 ? "" : String.Format("{0:0.0}", pairB));
            row.Cells[4].Style = (pairB - limit) < 0.0 ? "RedRightNormal" : "RightNormal";

            row.Cells[5].AddParagraph(pairC >= 26.0 ? "" : String.Format("{0:0.0}", pairC));
            row.Cells[5].Style = (pairC - limit) < 0.0 ? "RedRightNormal" : "RightNormal";

            row.Cells[6].AddParagraph(pairD >= 26.0 ? "" : String.Format("{0:0.0}", pairD));
            row.Cells[6].Style = (pairD - limit) < 0.0 ? "RedRightNormal" : "RightNormal";
        }

        /// <summary>
        /// Branches are checked from the highest power down, and the first match wins. Power must
        /// exceed each threshold, and the class must be at least the named member in enum order.
        /// For example, 45 W with Class3 fails the 71.3, 62 and 51 tests but passes the 40 test and
        /// gives "1,2,3,4,5". The same 45 W with Class1 falls through to the 13 test and gives
        /// "1,2,3".
        /// </summary>
        private string GetPOECompliantString(PDClass pDClass, double power)
        {         
            if (power > 71.3 && pDClass >= PDClass.Class4)
            {
                return Resources.POECompliant + "1,2,3,4,5,6,7,8";
            }
            else if (power > 62 && pDClass >= PDClass.Class4)
            {
                return Resources.POECompliant + "1,2,3,4,5,6,7";
            }
            else if (power > 51 && pDClass >= PDClass.Class3)
            {
                return Resources.POECompliant + "1,2,3,4,5,6";
            }
            else if (power > 40 && pDClass >= PDClass.Class3)
            {
                return Resources.POECompliant + "1,2,3,4,5";
            }
            else if (power > 25.5 && pDClass >= PDClass.Class2)
            {
                return Resources.POECompliant + "1,2,3,4";
            }
            else if (power > 13 && pDClass >= PDClass.Class1)
            {
                return Resources.POECompliant + "1,2,3";
            }
            else if (power > 6.49 && pDClass >= PDClass.Class1)
            {
                return Resources.POECompliant + "1,2";
            }
            else if (power > 3.84)
            {
                return Resources.POECompliant + "1";
            }
            return string.Empty;
        }
    }
}

/*
 * Builds one PDF page for a network test result: after the base template content, it fills the
 * shared info table, then adds a wiremap image, an optional approximate-length line and an SNR
 * table. The wiremap results are copied into drawing data, and the drawing service returns an
 * image file that the page loads. SetSNRTable creates the SNR table and its header row in the
 * _snrTable field. ParseSNRResults then judges each SNR result, and InsertSNRTable appends each
 * row to that same field, so rows can be added only after the table exists.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Converters;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core;
using Twilight.Module.Core.Models.NetworkTest;
using Twilight.Module.Report.Models;
using Twilight.Module.Report.Services;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace Twilight.Module.Report.Documents
{
    public class MVReport : TestResultTemplate, IPDFPage
    {
        #region Private Members

        /// <summary>
        /// Null until SetSNRTable assigns it; InsertSNRTable writes rows into it and depends on
        /// that assignment having happened first.
        /// </summary>
        private Table _snrTable;
        private readonly IWiremapDrawing _wiremap;
        /// <summary>
        /// Kept here as well as being passed to the base, because the length line reads its length
        /// switches.
        /// </summary>
        private readonly IAppSettingService _appSetting;

        #endregion

        #region Constructor

        public MVReport(IImageConverter image, IWiremapDrawing wiremap,
            IAppSettingService appSetting) : base(image, appSetting)
        {
            _wiremap = wiremap;
            _appSetting = appSetting;
        }

        #endregion

        #region Public Methods

        public override IPDFPage CreateContent(Document document)
        {
            // The section is read before the base content is added, so every later paragraph and
            // table goes into the section that was last when this method was called.
            var section = document.LastSection;

            // Call base class initialize content
            base.CreateContent(document);

            // The table must be set up before the InsertCommonTable calls; each call passes two
            // label/value pairs, and the limit value is the fixed text "IEEE 802.3".
            SetCommonTable(document);

            InsertCommonTable(Resources.TestTime, TestResult.TestTime.ToString(), Resources.Limit, "IEEE 802.3");
            InsertCommonTable(Resources.Project, TestResult.Project, Resources.SerialNo,
                Resources.Local + ": " + TestResult.LocalDeviceInfo.SerialNo + ", " +
                Resources.Remote + ": " + TestResult.RemoteDeviceInfo.SerialNo);
            InsertCommonTable(Resources.Profile, TestResult.Profile, Resources.DeviceSoftware,
                TestResult.LocalDeviceInfo.SWVersion);
            InsertCommonTable(Resources.Operator, TestResult.Operator, Resources.CalibrationDate,
                TestResult.LocalDeviceInfo.CalibrationDate.ToLongDateString());
            section.AddParagraph();
            SetWiremapImg(section);
            section.AddParagraph();

            // The length is held in metres; with the feet setting it is multiplied by
            // M2FT_CONSTANT before printing. Both branches print two decimals, so a length of
            // 12.345 m prints as "12.35 m".
            if (_appSetting.IsNetworkTestLength)
            {
                if (_appSetting.IsLengthFeet)
                {
                    section.AddParagraph(
                        Resources.ApproximateLength + " : " +
                        (TestResult.MVTestResult.Length * GlobalConstants.M2FT_CONSTANT).ToString("0.00") +
                        " ft", "CenterNormal");
                }
                else
                {
                    section.AddParagraph(Resources.ApproximateLength + " : " +
                                         TestResult.MVTestResult.Length.ToString("0.00") + " m",
                        "CenterNormal");
                }
            }

            section.AddParagraph();
            section.AddParagraph(Resources.SNR, "Heading1");
            // Adds the heading row and also every result row, through ParseSNRResults.
            SetSNRTable(section);

            return this;
        }

        /// <summary>
        /// Copies each wire result's label, local and remote fault distances and connecting wires
        /// into a WireData, casting each connection to WireData.Connection. The drawing always uses
        /// the Copper4PairsNoShield layout, and its last flag is true whenever the wiremap result
        /// is anything other than Pass.
        /// </summary>
        private void SetWiremapImg(Section section)
        {
            var wiremapData = new WiremapData {WireDatas = new WireDatas()};
            for (var i = 0; i < TestResult.MVTestResult.WiremapResult.WireResults.Count; i++)
            {
                var wireData = new WireData();
                var wireResult = TestResult.MVTestResult.WiremapResult.WireResults[i];
                wireData.Label = wireResult.Label;
                wireData.LocalFaultDistance = wireResult.LocalFaultDistance;
                wireData.RemoteFaultDistance = wireResult.RemoteFaultDistance;
                wireData.WireConnections.AddRange(wireResult.ConnectingWires.ConvertAll(x => (WireData.Connection) x));

                wiremapData.WireDatas.Add(wireData);
            }

            section.AddParagraph(string.Empty, "CenterNormal").AddImage(ImageSource.FromFile(_wiremap.GetWiremapDrawing(wiremapData,
                false, false, DrawWireType.Copper4PairsNoShield,
                TestResult.MVTestResult.WiremapResult.Result != Core.Models.ResultType.Pass)));
        }

        /// <summary>
        /// Decides pass or fail for each SNR result and appends one table row per result, in input
        /// order. A 100M or 1G link passes when WorstSNR is not below the limit: a worst value of
        /// 20.5 against a limit of 21.0 gives -0.5, so it fails. A disconnected result, or a
        /// connected one at any other speed, fails.
        /// </summary>
        private void ParseSNRResults()
        {
            foreach (var snrResult in TestResult.MVTestResult.SNRResults)
            {
                bool isPass;
                double? limit = null;
                if (snrResult.IsConnected)
                {
                    switch (snrResult.ConnectionSpeed)
                    {
                        case NetworkConnectionSpeed.Speed_100M:
                        case NetworkConnectionSpeed.Speed_1G:
                            limit = snrResult.Limit;
                            isPass = !(snrResult.WorstSNR - limit < 0.0);
                            break;
                        case NetworkConnectionSpeed.Speed_10M:
                            // Inside this branch the result is connected, so a 10M link passes.
                            // Its limit stays null, and the limit cell prints empty.
                            isPass = snrResult.IsConnected;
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

                // The row label is the description text of the speed enum value, not its member
                // name.
                InsertSNRTable(
                    new EnumDescriptionTypeConverter<NetworkConnectionSpeed>().GetDescription(
                        snrResult.ConnectionSpeed),
                    isPass, limit, snrResult.PairA, snrResult.PairB, snrResult.PairC, snrResult.PairD);
            }
        }

        /// <summary>
        /// Creates seven centred columns: 3 cm each for speed and result, and 2.5 cm each for the
        /// limit and the four pair values. It then writes the bold header row and fills the data
        /// rows, so calling it twice would add a second table.
        /// </summary>
        protected void SetSNRTable(Section section)
        {
            _snrTable = section.AddTable();
            _snrTable.Borders.Visible = true;

            _snrTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5)).Format.Alignment = ParagraphAlignment.Center;
            _snrTable.AddColumn(Unit.FromCentimeter(2.5)).Format.Alignment = ParagraphAlignment.Center;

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
        /// Appends one data row to _snrTable. A null limit formats as an empty string, and a null
        /// pair value leaves its cell with no paragraph and no style.
        /// </summary>
        protected void InsertSNRTable(string rate, bool isPass, double? limit, double? pairA, double? pairB, double? pairC,
            double? pairD)
        {
            var row = _snrTable.AddRow();
            row.Cells[0].AddParagraph(rate);
            row.Cells[0].Style = "Normal";
            row.Cells[1].AddParagraph(isPass ? Resources.Pass : Resources.Fail);
            row.Cells[1].Style = isPass ? "GreenCenterNormal" : "RedCenterNormal";
            row.Cells[2].AddParagraph(string.Format("{0:0.0}", limit));
            row.Cells[2].Style = "RightNormal";

            if (pairA != null)
            {
                // A value of 26.0 dB or more prints as the fixed text "> 26.0" instead of a number.
                // The cell turns red only when the value is below the limit; with a null limit the
                // comparison is false, so it stays plain.
                row.Cells[3].AddParagraph(pairA < 26.0 ? string.Format("{0:0.0}", pairA) : "> 26.0");
                row.Cells[3].Style = pairA - limit < 0.0 ? "RedRightNormal" : "RightNormal";
            }

            // Pair B follows the same rules as pair A. With a limit of 21.0, a value of 18.3
            // prints "18.3" in red, while 27.0 prints "> 26.0" in plain style.
            if (pairB != null)
            {
                row.Cells[4].AddParagraph(pairB < 26.0 ? string.Format("{0:0.0}", pairB) : "> 26.0");
                row.Cells[4].Style = pairB - limit < 0.0 ? "RedRightNormal" : "RightNormal";
            }

            if (pairC != null)
            {
                row.Cells[5].AddParagraph(pairC < 26.0 ? string.Format("{0:0.0}", pairC) : "> 26.0");
                row.Cells[5].Style = pairC - limit < 0.0 ? "RedRightNormal" : "RightNormal";
            }

            // The red check uses the real value, not the printed text, so a value at or above 26.0
            // still turns red when the limit is higher. For example, 27.0 against a limit of 28.0
            // shows "> 26.0" in red.
            if (pairD != null)
            {
                row.Cells[6].AddParagraph(pairD < 26.0 ? string.Format("{0:0.0}", pairD) : "> 26.0");
                row.Cells[6].Style = pairD - limit < 0.0 ? "RedRightNormal" : "RightNormal";
            }
        }

        #endregion
    }
}

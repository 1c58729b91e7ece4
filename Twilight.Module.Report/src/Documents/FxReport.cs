/*
 * Builds the fiber test part of a PDF report with MigraDoc from the current TestResult. It adds a
 * summary of test and device details, a table of cable and limit settings, loss tables for two
 * wavelengths, optional reference power tables and a grid of passing network limits. CreateContent
 * takes one of two paths: a single report that lists both fibers against the configured limits,
 * or, in dual-fiber mode, two reports on separate pages, each for one fiber, with odd and even
 * page headers carrying different label suffixes. The tables are shared state held in fields: each
 * Set... method creates a table and stores it, and the matching Insert... method appends rows to
 * whatever that field holds, so a Set call must come before its Inserts. Several rows and tables
 * appear only above certain result version numbers.
 */
using System;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Converters;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Fiber;
using Twilight.Module.Report.Documents;
using Twilight.Module.Report.Services;

namespace Twilight.Module.Report.Documents
{
	/// <summary>
	/// Renders fiber results on top of the shared TestResultTemplate layout; CreateContent returns
	/// this same instance as the IPDFPage.
	/// </summary>
	public class FxReport : TestResultTemplate, IPDFPage
	{
		#region Private Members

		/// <summary>
		/// Four-column grid of label/value pairs for cable, configuration and limit details;
		/// SetFiberTable replaces it and InsertFiberTable appends rows to it.
		/// </summary>
		private Table _fiberTable;
		/// <summary>
		/// Outer two-column layout table: its first row holds the wavelength headings and its
		/// second row holds the two nested loss sub-tables.
		/// </summary>
		private Table _lossTable;
		/// <summary>
		/// Outer table for reference power whose single row nests the two wavelength power
		/// sub-tables; it is built only when the fiber result version is at least 260.
		/// </summary>
		private Table _referencePowerTable;
		private Table _lowerWavelengthPowerTable;
		private Table _higherWavelengthPowerTable;
		/// <summary>
		/// Nested loss sub-tables; each SetLossTableSection call replaces both, so the second
		/// dual-fiber report writes into fresh tables rather than the first report's.
		/// </summary>
		private Table _lowerWavelengthLossTable;
		private Table _higherWavelengthLossTable;
		/// <summary>
		/// Two-column grid of passing network limit names, rebuilt on every DefineNetworkLimits
		/// call.
		/// </summary>
		private Table _networkLimitsTable;
		private readonly EnumDescriptionTypeConverter<ProbeID> probeIDConverter = new EnumDescriptionTypeConverter<ProbeID>();
		private readonly EnumDescriptionTypeConverter<FiberLimitType> _fiberLimitTypeConverter = new EnumDescriptionTypeConverter<FiberLimitType>();
		private readonly EnumDescriptionTypeConverter<FiberConfiguration> _fiberConfigurationConverter = new EnumDescriptionTypeConverter<FiberConfiguration>();
		private readonly EnumDescriptionTypeConverter<FiberJumperMethod> _fiberJumperMethodConverter = new EnumDescriptionTypeConverter<FiberJumperMethod>();
		/// <summary>
		/// Kept here as well as passed to the base, for the dual-fiber choice, the A/B or 1/2 label
		/// suffix and the length unit.
		/// </summary>
		private readonly IAppSettingService _appSetting;

		#endregion

		public FxReport(IImageConverter image, IAppSettingService appSetting)
			: base(image, appSetting)
		{
			_appSetting = appSetting;
		}

		/// <summary>
		/// In dual mode the odd and even page headers are set up before any content, and both
		/// reports then go into the last section with a page break between them; only the
		/// single-fiber path calls base.CreateContent.
		/// </summary>
		public override IPDFPage CreateContent(Document document)
		{
			if (_appSetting.IsDualFiber)
			{
				DefineDualHeader(document);
				DualFiberReport(document, FiberReportType.Fiber1);
				// Starts the Fiber 2 report on a new page inside the same section.
				document.LastSection.AddPageBreak();
				DualFiberReport(document, FiberReportType.Fiber2);
			}
			else
			{
				NormalFiberReport(document);
			}

			return this;
		}

		private void NormalFiberReport(Document document)
		{
			var section = document.LastSection;
			
			// Base template content goes in before the summary, so it appears above it in the
			// document.
			base.CreateContent(document);

			DefineFiberSummary(document, section);

			section.AddParagraph();
			SetLossTableSection(section);
			// Fetches the four Direction1 results, one per fiber wire and wavelength; each lookup
			// matches on direction, wavelength and fiber wire together.
			var loss1L1 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber1);
			var loss1L2 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber1);
			var loss2L1 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber2);
			var loss2L2 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber2);

			// Certification limits use the per-wavelength LossLimitW1/W2, and every other limit
			// type uses TotalLoss1/TotalLoss2; w1 fills the limit column of the lower-wavelength
			// table and w2 that of the higher one.
			var w1 = TestResult.FxTestResult.FiberLimit.LimitType == FiberLimitType.Certification
				? TestResult.FxTestResult.FiberLimit.LossLimitW1
				: TestResult.FxTestResult.FiberLimit.TotalLoss1;

			var w2 = TestResult.FxTestResult.FiberLimit.LimitType == FiberLimitType.Certification
				? TestResult.FxTestResult.FiberLimit.LossLimitW2
				: TestResult.FxTestResult.FiberLimit.TotalLoss2;

			// Rows go into the sub-tables that SetLossTableSection just created, Fiber 1 before
			// Fiber 2 in each wavelength table.
			InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 1 " + Resources.M2R, loss1L1.Result, loss1L1.Loss, w1, loss1L1.Margin);
			InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 1 " + Resources.M2R, loss1L2.Result, loss1L2.Loss, w2, loss1L2.Margin);
			InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 2 " + Resources.R2M, loss2L1.Result, loss2L1.Loss, w1, loss2L1.Margin);
			InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 2 " + Resources.R2M, loss2L2.Result, loss2L2.Loss, w2, loss2L2.Margin);

			// DEBD adds Direction2 rows; their labels swap the direction suffix (Fiber 1 R2M,
			// Fiber 2 M2R), while the lookups keep the same fiber wires.
			if (TestResult.FxTestResult.FiberLimit.Configuration == FiberConfiguration.DEBD)
			{
				var loss3L1 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber1);
				var loss3L2 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber2);
				var loss4L1 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber1);
				var loss4L2 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber2);

				// bidirectional 2nd loss
				InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 1 " + Resources.R2M, loss3L1.Result, loss3L1.Loss, w1, loss3L1.Margin);
				InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 2 " + Resources.M2R, loss3L2.Result, loss3L2.Loss, w1, loss3L2.Margin);
				InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 1 " + Resources.R2M, loss4L1.Result, loss4L1.Loss, w2, loss4L1.Margin);
				InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 2 " + Resources.M2R, loss4L2.Result, loss4L2.Loss, w2, loss4L2.Margin);
			}

			// Network limits come after the loss tables, so they appear last in the report.
			DefineNetworkLimits(section);
		}

		/// <summary>
		/// Adds reference power tables only for fiber result version 260 or later, and then always
		/// adds the compliant-network heading and the grid of passing limits.
		/// </summary>
		private void DefineNetworkLimits(Section section)
		{
			if (TestResult.FxTestResult.TestResult.Version >= 260)
			{
				section.AddParagraph();
				SetReferencePowerSection(section);
				// The Main row reads the Fiber2 reference and the Remote rows read the Fiber1
				// reference; Single throws unless exactly one reference result matches each fiber
				// and wavelength pair.
				InsertPowerTable(ref _lowerWavelengthPowerTable, Resources.Main, TestResult.FxTestResult.FiberReference.ReferenceResults.Single(result => result.FiberWire == FiberWire.Fiber2 && result.Wavelength == Wavelength.LowerLambda).Power);
				InsertPowerTable(ref _higherWavelengthPowerTable, Resources.Main, TestResult.FxTestResult.FiberReference.ReferenceResults.Single(result => result.FiberWire == FiberWire.Fiber2 && result.Wavelength == Wavelength.HigherLambda).Power);
				// Loopback has no remote unit, so only the Main rows are written.
				if (TestResult.FxTestResult.FiberLimit.Configuration != FiberConfiguration.Loopback)
				{
					InsertPowerTable(ref _lowerWavelengthPowerTable, Resources.Remote, TestResult.FxTestResult.FiberReference.ReferenceResults.Single(result => result.FiberWire == FiberWire.Fiber1 && result.Wavelength == Wavelength.LowerLambda).Power);
					InsertPowerTable(ref _higherWavelengthPowerTable, Resources.Remote, TestResult.FxTestResult.FiberReference.ReferenceResults.Single(result => result.FiberWire == FiberWire.Fiber1 && result.Wavelength == Wavelength.HigherLambda).Power);
				}
			}

			section.AddParagraph();
			// The heading style is given by its literal name here rather than through
			// ReportStyleNames.
			section.AddParagraph(Resources.CompliantNetwork, "Heading1");
			SetNetworkLimitSection(section);
		}

		private void DefineFiberSummary(Document document, Section section)
		{
			// Summary rows go into the base common table four cells at a time. The limit cell
			// shows the limit's Name only for Certification limits at version 240 or later, and
			// otherwise the limit type's description. The jumper method is read from the reference
			// from Fx version 250 and falls back to OneJumper before that.
			SetCommonTable(document);

			// Row 1
			InsertCommonTable(Resources.TestTime, TestResult.TestTime.ToString(), Resources.Limit, TestResult.FxTestResult.FiberLimit.LimitType == FiberLimitType.Certification && TestResult.Version >= 240 ? TestResult.FxTestResult.FiberLimit.Name : _fiberLimitTypeConverter.GetDescription(TestResult.FxTestResult.FiberLimit.LimitType));

			// Row 2
			InsertCommonTable(Resources.Project, TestResult.Project, Resources.Model, TestResult.LocalDeviceInfo.InstrumentType);

			// Row 3
			if (TestResult.FxTestResult.FiberLimit.Configuration == FiberConfiguration.Loopback)
			{
				// Loopback lists only the local serial; other configurations give "Local: x,
				// Remote: y" from both device infos.
				InsertCommonTable(Resources.Profile, TestResult.Profile, Resources.SerialNo, Resources.Local + ": " + TestResult.LocalDeviceInfo.SerialNo);
			}
			else
			{
				InsertCommonTable(Resources.Profile, TestResult.Profile, Resources.SerialNo, Resources.Local + ": " + TestResult.LocalDeviceInfo.SerialNo + ", " + Resources.Remote + ": " + TestResult.RemoteDeviceInfo.SerialNo);
			}

			// Row 4
			InsertCommonTable(Resources.Operator, TestResult.Operator, Resources.DeviceSoftware, TestResult.LocalDeviceInfo.SWVersion);

			// Row 5
			InsertCommonTable(Resources.JumperMethod, TestResult.FxTestResult.TestResult.Version >= 250 ? _fiberJumperMethodConverter.GetDescription(TestResult.FxTestResult.FiberReference.JumperMethod) : _fiberJumperMethodConverter.GetDescription(FiberJumperMethod.OneJumper), Resources.CalibrationDate, TestResult.LocalDeviceInfo.CalibrationDate.ToLongDateString());

			// Row 6
			InsertCommonTable(Resources.CableType, TestResult.FxTestResult.FiberCable.Name, Resources.MainAdapter, probeIDConverter.GetDescription(TestResult.LocalProbeInfo.ProbeID) + ", S/N: " + TestResult.LocalProbeInfo.SerialNo.ToString());

			// Row 7
			if (TestResult.FxTestResult.FiberLimit.Configuration == FiberConfiguration.Loopback)
			{
				// Loopback leaves the right-hand pair blank because there is no remote adapter.
				InsertCommonTable(Resources.Connector, TestResult.FxTestResult.FiberConnector.Name, string.Empty, string.Empty);
			}
			else
			{
				// The remote probe serial is appended only when TestResult.Version is 360 or
				// later. The next row, the set-reference date, checks the separate
				// FxTestResult.TestResult.Version against the same threshold.
				InsertCommonTable(Resources.Connector, TestResult.FxTestResult.FiberConnector.Name, Resources.RemoteAdapter, probeIDConverter.GetDescription(TestResult.RemoteProbeInfo.ProbeID) + (TestResult.Version >= 360 ? ", S/N: " + TestResult.RemoteProbeInfo.SerialNo : ""));
			}

			// Row 8
			if (TestResult.FxTestResult.TestResult.Version >= 360)
				InsertCommonTable("", "", Resources.SetReferenceDate, TestResult.FxTestResult.FiberReference.Timestamp.ToString());

			// Blank paragraph separates the common table from the fiber table.
			section.AddParagraph();
			// Example for the first row: Length 12.3 with IsLengthFeet false gives the label with
			// "(m)" and the value ": 12.30"; with IsLengthFeet true the label shows "(ft)" and the
			// value is first multiplied by GlobalConstants.M2FT_CONSTANT.
			SetFiberTable(section);

			// Row 1
			InsertFiberTable(Resources.PerformanceGrade, TestResult.FxTestResult.FiberCable.PerformanceGrade.ToString(), Resources.Length + $"({(_appSetting.IsLengthFeet ? "ft" : "m")})", $"{(_appSetting.IsLengthFeet ? TestResult.FxTestResult.Length * GlobalConstants.M2FT_CONSTANT : TestResult.FxTestResult.Length):0.00}");
			// Row 2
			InsertFiberTable(Resources.Configuration, _fiberConfigurationConverter.GetDescription(TestResult.FxTestResult.FiberLimit.Configuration), Resources.Delay + "(ns)", $"{TestResult.FxTestResult.Delay}");
			// Row 3
			if (TestResult.FxTestResult.FiberLimit.LimitType == FiberLimitType.Certification)
			{
				// Connector, end connector and splice counts with their per-item losses appear
				// only for Certification limits.
				InsertFiberTable(Resources.NoEndConnectors, $"{TestResult.FxTestResult.FiberLimit.NoEndConnectors}", Resources.EndConnectorLoss, $"{TestResult.FxTestResult.FiberLimit.EndConnectorLoss}");
				// Row 4
				InsertFiberTable(Resources.NoConnectors, $"{TestResult.FxTestResult.FiberLimit.NoConnectors}", Resources.ConnectorLoss, $"{TestResult.FxTestResult.FiberLimit.ConnectorLoss}");
				// Row 5
				InsertFiberTable(Resources.NoSplices, $"{TestResult.FxTestResult.FiberLimit.NoSplices}", Resources.SpliceLoss, $"{TestResult.FxTestResult.FiberLimit.SpliceLoss}");
			}

			// A zero PoF value means no row at all; otherwise it is shown in volts with two
			// decimals, for example 48 gives "48.00 V", and the right pair is left blank.
			if (TestResult.FxTestResult.PoF != 0)
			{
				InsertFiberTable(Resources.FiberPowerCable, $"{TestResult.FxTestResult.PoF:0.00} V", string.Empty, string.Empty);
			}

			// The resistance row needs both a nonzero value and TestResult.Version of 350 or
			// later.
			if (TestResult.FxTestResult.Resistance != 0 && TestResult.Version >= 350)
			{
				InsertFiberTable(Resources.DCResistance, $"{TestResult.FxTestResult.Resistance:0.00} Ω", string.Empty, string.Empty);
			}
		}

		/// <summary>
		/// Writes one fiber's report; unlike the single-fiber path, the limit column is derived as
		/// Loss + Margin, so Loss 1.20 with Margin 0.80 shows a limit of 2.00.
		/// </summary>
		private void DualFiberReport(Document document, FiberReportType type)
		{
			// AddPageBreak does not start a new section, so for Fiber 2 this is the same section
			// and the report continues after the break.
			var section = document.LastSection;

			// The full summary is repeated for each fiber, so each page stands on its own.
			DefineFiberSummary(document, section);

			section.AddParagraph();
			SetLossTableSection(section);
			// All four Direction1 results are looked up whatever the type, but only the two for
			// the chosen fiber are written.
			var loss1L1 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber1);
			var loss1L2 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber1);
			var loss2L1 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction1, Wavelength.LowerLambda, FiberWire.Fiber2);
			var loss2L2 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction1, Wavelength.HigherLambda, FiberWire.Fiber2);

			if (type == FiberReportType.Fiber1)
			{
				InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 1 " + Resources.M2R, loss1L1.Result, loss1L1.Loss, loss1L1.Loss + loss1L1.Margin, loss1L1.Margin);
				InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 1 " + Resources.M2R, loss1L2.Result, loss1L2.Loss, loss1L2.Loss + loss1L2.Margin, loss1L2.Margin);
			}
			else
			{
				InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 2 " + Resources.R2M, loss2L1.Result, loss2L1.Loss, loss2L1.Loss + loss2L1.Margin, loss2L1.Margin);
				InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 2 " + Resources.R2M, loss2L2.Result, loss2L2.Loss, loss2L2.Loss + loss2L2.Margin, loss2L2.Margin);
			}

			if (TestResult.FxTestResult.FiberLimit.Configuration == FiberConfiguration.DEBD)
			{
				// Direction2 rows for DEBD; as in the single-fiber path, their labels carry the
				// swapped direction suffix.
				var loss3L1 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber1);
				var loss3L2 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction2, Wavelength.LowerLambda, FiberWire.Fiber2);
				var loss4L1 = GetLossMargin(Resources.Fiber + " 1 " + Resources.M2R, FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber1);
				var loss4L2 = GetLossMargin(Resources.Fiber + " 2 " + Resources.R2M, FiberDirection.Direction2, Wavelength.HigherLambda, FiberWire.Fiber2);

				// bidirectional 2nd loss
				if (type == FiberReportType.Fiber1)
				{
					InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 1 " + Resources.R2M, loss3L1.Result, loss3L1.Loss, loss3L1.Loss + loss3L1.Margin, loss3L1.Margin);
					InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 1 " + Resources.R2M, loss4L1.Result, loss4L1.Loss, loss4L1.Loss + loss4L1.Margin, loss4L1.Margin);
				}
				else
				{
					InsertLossTable(ref _lowerWavelengthLossTable, Resources.Fiber + " 2 " + Resources.M2R, loss3L2.Result, loss3L2.Loss, loss3L2.Loss + loss3L2.Margin, loss3L2.Margin);
					InsertLossTable(ref _higherWavelengthLossTable, Resources.Fiber + " 2 " + Resources.M2R, loss4L2.Result, loss4L2.Loss, loss4L2.Loss + loss4L2.Margin, loss4L2.Margin);
				}
			}

			DefineNetworkLimits(section);
		}

		/// <summary>
		/// Sets the label suffix, defines the header and footer, then strips the suffix again. For
		/// example, Label "Link7" becomes "Link7 - A" (or "Link7 - 1") for the primary header and
		/// footer, returns to "Link7", becomes "Link7 - B" (or "Link7 - 2") for the even-page ones
		/// and returns to "Link7". Remove(Length - 4) relies on every suffix being exactly four
		/// characters.
		/// </summary>
		private void DefineDualHeader(Document document)
		{
			// With this flag MigraDoc uses the Primary header and footer on odd pages and the
			// EvenPage ones on even pages.
			document.DefaultPageSetup.OddAndEvenPagesHeaderFooter = true;
			if (_appSetting.IsAppendAB)
				TestResult.Label += " - A";
			else
				TestResult.Label += " - 1";

			// Header and footer must be defined while the suffix is on the label, since they read
			// it at this point.
			DefineHeader(document.LastSection.Headers.Primary);
			DefineFooter(document.LastSection.Footers.Primary);

			// Remove appended label string
			TestResult.Label = TestResult.Label.Remove(TestResult.Label.Length - 4);

			if (_appSetting.IsAppendAB)
				TestResult.Label += " - B";
			else
				TestResult.Label += " - 2";

			// Even-page header and footer get the second suffix.
			DefineHeader(document.LastSection.Headers.EvenPage);
			DefineFooter(document.LastSection.Footers.EvenPage);

			// Remove appended label string
			TestResult.Label = TestResult.Label.Remove(TestResult.Label.Length - 4);
		}

		/// <summary>
		/// Lists only limits whose Result is Pass, two names per row; for example five passing
		/// limits fill the rows (0,1), (2,3) and (4), leaving the last right cell empty.
		/// </summary>
		private void SetNetworkLimitSection(Section section)
		{
			_networkLimitsTable = section.AddTable();
			_networkLimitsTable.AddColumn(Unit.FromCentimeter(6)).Format.Alignment = ParagraphAlignment.Center;
			_networkLimitsTable.AddColumn(Unit.FromCentimeter(6)).Format.Alignment = ParagraphAlignment.Center;

			var networkLimits = TestResult.FxTestResult.NetworkLimits.Where(limit => limit.Result == ResultType.Pass).ToList();
			for (var i = 0; i < networkLimits.Count; i += 2)
			{
				var row = _networkLimitsTable.AddRow();
				row.Cells[0].AddParagraph(networkLimits[i].Name);
				row.Cells[0].Style = ReportStyleNames.Normal;
				// Stops at an odd count so the index i + 1 never goes past the list.
				if (i + 1 >= networkLimits.Count)
					continue;
				row.Cells[1].AddParagraph(networkLimits[i + 1].Name);
				row.Cells[1].Style = ReportStyleNames.Normal;
			}
		}

		/// <summary>
		/// SingleOrDefault returns null when no loss result matches the direction, wavelength and
		/// fiber triple, and throws when more than one does.
		/// </summary>
		private FiberLossResult GetLossMargin(string name, FiberDirection direction, Wavelength lambda, FiberWire fiber)
		{
			return TestResult.FxTestResult.LossResults.SingleOrDefault(result => result.FiberDirection == direction && result.Wavelength == lambda && result.FiberWire == fiber);
		}

		#region Fiber Info Functions

		/// <summary>
		/// Columns of 3, 7, 3 and 7 cm, 20 cm in all, hold two label/value pairs side by side.
		/// </summary>
		protected void SetFiberTable(Section section)
		{
			_fiberTable = section.AddTable();
			// first column (type)
			_fiberTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
			// next column (value)
			_fiberTable.AddColumn(Unit.FromCentimeter(7)).Format.Alignment = ParagraphAlignment.Center;
			// next column (type)
			_fiberTable.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;
			// next column (value)
			_fiberTable.AddColumn(Unit.FromCentimeter(7)).Format.Alignment = ParagraphAlignment.Center;
		}

		/// <summary>
		/// Labels are bold; every value gets a ": " prefix, so a blank right-hand pair still prints
		/// the colon.
		/// </summary>
		protected void InsertFiberTable(string typeLeft, string valueLeft, string typeRight, string valueRight)
		{
			var row = _fiberTable.AddRow();
			row.Cells[0].AddParagraph(typeLeft);
			row.Cells[0].Style = ReportStyleNames.Bold;
			row.Cells[1].AddParagraph(": " + valueLeft);
			row.Cells[1].Style = ReportStyleNames.Normal;

			row.Cells[2].AddParagraph(typeRight);
			row.Cells[2].Style = ReportStyleNames.Bold;
			row.Cells[3].AddParagraph(": " + valueRight);
			row.Cells[3].Style = ReportStyleNames.Normal;
		}
		#endregion

		#region Loss Table Functions

		/// <summary>
		/// Headings follow the cable mode: multimode shows 850 nm and 1300 nm, otherwise 1310 nm
		/// and 1550 nm. The lower-wavelength sub-table sits in the left cell under the left
		/// heading.
		/// </summary>
		private void SetLossTableSection(Section section)
		{
			_lossTable = section.AddTable();
			// first filed
			_lossTable.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Center;
			// next column
			_lossTable.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Center;
			// Row Headings 
			var row = _lossTable.AddRow();
			row.Cells[0].AddParagraph(TestResult.FxTestResult.FiberCable.IsMultiMode ? "850 nm" : "1310 nm");
			row.Cells[0].Style = ReportStyleNames.Heading1;
			row.Cells[1].AddParagraph(TestResult.FxTestResult.FiberCable.IsMultiMode ? "1300 nm" : "1550 nm");
			row.Cells[1].Style = ReportStyleNames.Heading1;

			// Add In SubTable
			row = _lossTable.AddRow();
			_lowerWavelengthLossTable = row.Cells[0].Elements.AddTable();
			_higherWavelengthLossTable = row.Cells[1].Elements.AddTable();

			// Both sub-tables need their five columns and header row before InsertLossTable adds
			// data rows with five cells.
			SetLossTable(ref _lowerWavelengthLossTable);
			SetLossTable(ref _higherWavelengthLossTable);
		}

		/// <summary>
		/// Same nesting as the loss section but with no wavelength heading row, so the power tables
		/// sit under the loss table's headings.
		/// </summary>
		private void SetReferencePowerSection(Section section)
		{
			_referencePowerTable = section.AddTable();
			// first filed
			_referencePowerTable.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Center;
			// next column
			_referencePowerTable.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Center;

			// Add In SubTable
			var row = _referencePowerTable.AddRow();
			_lowerWavelengthPowerTable = row.Cells[0].Elements.AddTable();
			_higherWavelengthPowerTable = row.Cells[1].Elements.AddTable();

			SetPowerTable(ref _lowerWavelengthPowerTable);
			SetPowerTable(ref _higherWavelengthPowerTable);
		}

		/// <summary>
		/// Five columns of 3 cm plus four of 1.5 cm make 9 cm, which fits inside the 10 cm outer
		/// cell.
		/// </summary>
		private void SetLossTable(ref Table table)
		{
			// Define Table visible
			table.Borders.Visible = true;
			// first column (pair)
			table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Left;
			// next column (result)
			table.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;
			// next column (loss)
			table.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;
			// next column (limit)
			table.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;
			// next column (margin)
			table.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Center;

			// Add Header Rows
			var row = table.AddRow();
			row.Cells[0].AddParagraph(Resources.Pair);
			row.Cells[0].Style = ReportStyleNames.Bold;
			row.Cells[1].AddParagraph(Resources.Result);
			row.Cells[1].Style = ReportStyleNames.Bold;
			row.Cells[2].AddParagraph(Resources.Loss);
			row.Cells[2].Style = ReportStyleNames.Bold;
			row.Cells[3].AddParagraph(Resources.Limit);
			row.Cells[3].Style = ReportStyleNames.Bold;
			row.Cells[4].AddParagraph(Resources.Margin);
			row.Cells[4].Style = ReportStyleNames.Bold;
		}

		/// <summary>
		/// Two 3 cm columns, 6 cm in all, inside the 10 cm outer cell.
		/// </summary>
		private void SetPowerTable(ref Table table)
		{
			// Define Table visible
			table.Borders.Visible = true;
			// first column (unit)
			table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Left;
			// next column (reference power)
			table.AddColumn(Unit.FromCentimeter(3)).Format.Alignment = ParagraphAlignment.Center;

			// Add Header Rows
			var row = table.AddRow();
			row.Cells[0].AddParagraph(Resources.Unit);
			row.Cells[0].Style = ReportStyleNames.Bold;
			row.Cells[1].AddParagraph(Resources.ReferencePower);
			row.Cells[1].Style = ReportStyleNames.Bold;
		}

		/// <summary>
		/// decimalPlaces is a composite format string; the default gives two decimals, so 1.234
		/// prints as "1.23". Fail and MarginalFail results get the red centered style and all other
		/// results the plain centered one.
		/// </summary>
		private void InsertLossTable(ref Table table, string name, ResultType result, double data, double limit, double margin, string decimalPlaces = "{0:0.00}")
		{
			var row = table.AddRow();

			row.Cells[0].AddParagraph(name);
			row.Cells[0].Style = ReportStyleNames.Bold;

			row.Cells[1].AddParagraph(GetResultTypeString(result));
			row.Cells[1].Style = result == ResultType.Fail || result == ResultType.MarginalFail ? "RedCenterNormal" : "CenterNormal";

			row.Cells[2].AddParagraph(string.Format(decimalPlaces, data));
			row.Cells[2].Style = ReportStyleNames.RightNormal;

			row.Cells[3].AddParagraph(string.Format(decimalPlaces, limit));
			row.Cells[3].Style = ReportStyleNames.RightNormal;

			row.Cells[4].AddParagraph(string.Format(decimalPlaces, margin));
			row.Cells[4].Style = ReportStyleNames.RightNormal;
		}

		/// <summary>
		/// Power is always printed with two decimals, for example -3.456 becomes "-3.46".
		/// </summary>
		private void InsertPowerTable(ref Table table, string name, double data)
		{
			var row = table.AddRow();

			row.Cells[0].AddParagraph(name);
			row.Cells[0].Style = ReportStyleNames.Bold;

			row.Cells[1].AddParagraph($"{data:0.00}");
			row.Cells[1].Style = ReportStyleNames.RightNormal;
		}


		/// <summary>
		/// Marginal results reuse the Pass or Fail text with a "*" prefix; any value not listed
		/// maps to an empty string, leaving the cell blank.
		/// </summary>
		private string GetResultTypeString(ResultType result)
		{
			switch (result)
			{
				case ResultType.Pass:
					return Resources.Pass;
				case ResultType.Fail:
					return Resources.Fail;
				case ResultType.MarginalPass:
					return "*" + Resources.Pass;
				case ResultType.MarginalFail:
					return "*" + Resources.Fail;
				case ResultType.Info:
					return Resources.Info;
				default:
					return string.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Selects which fiber's rows DualFiberReport writes into the loss tables.
		/// </summary>
		private enum FiberReportType
		{
			Fiber1,
			Fiber2
		}
	}
}

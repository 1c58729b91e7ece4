namespace Twilight.Module.Report
{
    /// <summary>
    /// Result versions from which the reports read fields that older results do not store (see
    /// Core's result parsers: the copper test type and shield state from 290, the probe
    /// calibration data and remote probe serial number from 360).
    /// </summary>
    public static class ReportCommon
    {
        public const int ModifyBasicPassFail_V2_Version = 290;
        public const int OptionProbeType_V4_Version = 360;
    }
}

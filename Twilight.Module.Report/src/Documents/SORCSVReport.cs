/*
 * Writes one SOR test result's trace as CSV rows of distance and level. CreateContent writes a
 * header only while the static FirstShowHeader flag is true, clears it, then writes the data rows
 * from TestResult, which must be set first.
 */
using System.Linq;

namespace Twilight.Module.Report.Documents
{
    public class SORCSVReport : ICSVPage
    {
        public ICSVPage CreateContent(System.IO.StreamWriter document)
        {
            // The flag is static, so all instances share it; the header appears once until caller
            // code sets it back to true.
            if (FirstShowHeader)
            {
                WriteHeader(document);
                FirstShowHeader = false;
            }
            WriteData(document);
            return this;
        }
        public static bool FirstShowHeader { get; set; }

        public void WriteHeader(System.IO.StreamWriter document)
        {
            System.Collections.Generic.List<string> wordList = new System.Collections.Generic.List<string>()
            {
                Infrastructure.Globalization.Resources.Distance + " (m)",
                Infrastructure.Globalization.Resources.Trace + " (dB)"
            };
            document.WriteLine(string.Join(",", wordList));
        }

        private void WriteData(System.IO.StreamWriter document)
        {
            System.Collections.Generic.List<string> wordList = new System.Collections.Generic.List<string>();
            GALRILOR.TestPro.DatabaseManagement.SOR.Models.DataPointsBlock dataPointsBlock = TestResult.DataPointsBlock;
            // Only the first scale-factor entry is used, both for the divisor and for the samples.
            short scaleNumpber = dataPointsBlock.ScaleFactors.FirstOrDefault().ScaleFactorNumber;
            float DataSpacing = TestResult.FixedParametersBlock.DataSpacing.FirstOrDefault() / 500000f;
            int i = 0;
            foreach (ushort point in dataPointsBlock.ScaleFactors.FirstOrDefault().Data)
            {
                // The raw sample is inverted against 65535 and scaled: point 60535 with scale 1000
                // gives 5000 / 1000 = 5.
                float value = (float)(((point * -1d) + 65535d) / scaleNumpber);
                // Invariant culture keeps '.' as the decimal mark, so it cannot clash with the
                // comma delimiter.
                wordList.Add((DataSpacing * i).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                i++;
            }
            // Rows are joined with "\n", and WriteLine terminates the last one.
            document.WriteLine(string.Join("\n", wordList));
        }
        public GALRILOR.TestPro.DatabaseManagement.SOR.SORTestResult TestResult { get; set; }
    }
}

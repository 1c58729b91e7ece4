/*
 * Takes one file path from the command line and chooses a reader by its extension:
 * SORTestResult.Load for ".sor" and TPDFileParser.Parse for anything else. On success it prints
 * four lines: test type, label, time and verdict. A file that does not parse writes the reader's
 * error code to standard error instead. For the TPD path, Verdict takes the verdict from whichever
 * per-type part of the result is set.
 */
using System;
using System.IO;
using GALRILOR.TestPro.DatabaseManagement;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.SOR;
using GALRILOR.TestPro.DatabaseManagement.TPD;

namespace Twilight.Example
{
    /// <summary>
    /// Prints what GALRILOR.TestPro.DatabaseManagement makes of a .tpd, .tpdx or .sor file:
    /// test type, label, time and verdict.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exit codes are 2 for a wrong argument count, 1 when the file does not parse and 0
            // after the four lines are printed.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Twilight.Example.exe FILE.tpd|FILE.tpdx|FILE.sor");
                return 2;
            }

            string file = args[0];
            // The comparison is ordinal and case-sensitive, so a file ending in ".SOR" goes to the
            // TPD parser below.
            if (Path.GetExtension(file) == ".sor")
            {
                var sor = new SORTestResult();
                SORError sorError = sor.Load(file);
                if (sorError != SORError.NoError)
                {
                    Console.Error.WriteLine("Not parsed: {0}", sorError);
                    return 1;
                }
                Console.WriteLine("Test type: OTDR trace, {0} nm", sor.GeneralParametersBlock.NominalWavelength);
                Console.WriteLine("Label:     {0}", sor.GeneralParametersBlock.CableID);
                // Timestamp is read as seconds after midnight on 1 January 1970, with no time-zone
                // conversion; for example, 86400 prints 1970-01-02 00:00:00.
                Console.WriteLine("Time:      {0:yyyy-MM-dd HH:mm:ss}", new DateTime(1970, 1, 1).AddSeconds(sor.FixedParametersBlock.Timestamp));
                Console.WriteLine("Verdict:   none stored in a .sor ({0} data points, instrument {1})",
                    sor.DataPointsBlock.NumberOfDataPoints, sor.SupplierParametersBlock.OTDRMainframeSN);
                return 0;
            }

            // Every other extension, and a path with no extension, reaches this parser.
            TPDError error = new TPDFileParser().Parse(file, out ITestResult result, false);
            if (error != TPDError.NoError)
            {
                Console.Error.WriteLine("Not parsed: {0}", error);
                return 1;
            }

            Console.WriteLine("Test type: {0}", result.TestType);
            Console.WriteLine("Label:     {0} (site {1}, operator {2})", result.Label, result.SiteName, result.Operator);
            Console.WriteLine("Time:      {0:yyyy-MM-dd HH:mm:ss}", result.TestTime);
            Console.WriteLine("Verdict:   {0}", Verdict(result));
            return 0;
        }

        /// <summary>
        /// A .tpdx holds the verdict in the result itself; a .tpd holds it in the part of its test
        /// type, and a BASE-T or NBASE-T .tpd holds none.
        /// </summary>
        private static string Verdict(ITestResult result)
        {
            if (result.IMVTestResult != null || result.IAQTestResult != null)
                return "none stored";
            // The first non-null of ICuTestResult, IFxTestResult and INwTestResult wins, in that
            // order, and ResultType is used only when all three are null.
            return (result.ICuTestResult?.OverallResult ?? result.IFxTestResult?.OverallResult
                ?? result.INwTestResult?.Result ?? result.ResultType).ToString();
        }
    }
}

/*
 * Root record of one fiber test: it links to the generic TestResult and owns the cable, connector,
 * limit, reference, wiremap, network limits and loss rows, all through cascading SQLite
 * relationships. The worst-margin methods scan LossResults for the smallest Margin, so that list
 * must be loaded before they are called.
 */
using SQLiteNetExtensions.Attributes;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FxTestResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(TestResult))]
        public int TestResultId { get; set; }
        public ResultType OverallResult { get; set; }
        public double Length { get; set; }

        public double Delay { get; set; }
        /// <summary>
        /// A const field is not a mapped column; the value is fixed and shared by every instance.
        /// </summary>
        public const double POF_THRESHOLD = 1;
        public double PoF { get; set; }
        public double Resistance { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public TestResult TestResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FiberCable FiberCable { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FiberConnector FiberConnector { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FiberLimit FiberLimit { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FiberReference FiberReference { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FiberNetworkLimit> NetworkLimits { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FiberLossResult> LossResults { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public WiremapResult WiremapResult { get; set; }
        /// <summary>
        /// Collects the Margin of each loss row at the given wavelength and returns the lowest, so
        /// margins 2.1, 0.8 and 1.5 give 0.8. With no matching rows Min throws
        /// InvalidOperationException, and a null LossResults throws as well.
        /// </summary>
        public double GetWorstMargin(Wavelength lambda)
        {
            var margins = new List<double>();
            foreach(var result in LossResults.Where(result => result.Wavelength == lambda))
            {
                margins.Add(result.Margin);
            }

            return margins.Min();
        }

        /// <summary>
        /// Takes the lower of the two per-wavelength results, so it throws if either wavelength has
        /// no loss rows.
        /// </summary>
        public double GetWorstMargin()
        {
            return new List<double>
            {
                GetWorstMargin(Wavelength.LowerLambda),
                GetWorstMargin(Wavelength.HigherLambda)
            }.Min();
        }

        /// <summary>
        /// Works like the wavelength overload but filters by wire, so rows at both wavelengths for
        /// that wire are compared together.
        /// </summary>
        public double GetWorstMargin(FiberWire wire)
        {
            var margins = new List<double>();
            foreach (var result in LossResults.Where(result => result.FiberWire == wire))
            {
                margins.Add(result.Margin);
            }

            return margins.Min();
        }
    }

    
}

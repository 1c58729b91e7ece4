/*
 * Records one network application limit together with its own pass or fail result; an FxTestResult
 * can own several of these through its NetworkLimits list, joined by FxTestResultId.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FiberNetworkLimit
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(FxTestResult))]
        public int FxTestResultId { get; set; }
        public ResultType Result { get; set; }
        public string Name { get; set; }
        public string Standard { get; set; }
        /// <summary>
        /// Speed is free text rather than an enum, so it is stored and compared exactly as written.
        /// </summary>
        public string Speed { get; set; }
        public FiberPerformanceGrade PerformanceGrade { get; set; }
        public double LossLimit1 { get; set; }
        public double LossLimit2 { get; set; }
        public double LengthLimit { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public FxTestResult FxTestResult { get; set; }
    }
}

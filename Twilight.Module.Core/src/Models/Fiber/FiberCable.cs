/*
 * Stores one cable description per fiber test in SQLite, linked one-to-one to FxTestResult through
 * FxTestResultId, with two refractive index values kept as separate columns.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FiberCable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(FxTestResult))]
        public int FxTestResultId { get; set; }
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public FiberPerformanceGrade PerformanceGrade { get; set; }
        public double RefractiveIdx1 { get; set; }
        public double RefractiveIdx2 { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FxTestResult FxTestResult { get; set; }
        /// <summary>
        /// Computed on each read and not stored: grades whose enum value is below 10 count as
        /// multimode, so the numeric order of FiberPerformanceGrade decides this result.
        /// </summary>
        [Ignore]
        public bool IsMultiMode => (int)PerformanceGrade < 10;
    }
}

/*
 * Holds one measured loss row for a given direction, fiber wire and wavelength; many rows point at
 * one FxTestResult, whose worst-margin methods read their Margin values, so Margin must be set for
 * every row.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FiberLossResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(FxTestResult))]
        public int FxTestResultId { get; set; }
        public FiberDirection FiberDirection { get; set; }
        public FiberWire FiberWire { get; set; }
        public Wavelength Wavelength { get; set; }
        public ResultType Result { get; set; }
        public double Loss { get; set; }
        public double Margin { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public FxTestResult FxTestResult { get; set; }
    }
}

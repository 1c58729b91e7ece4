/*
 * One reference reading for a single fiber wire and wavelength, holding Power and V0; rows join
 * their parent FiberReference by FiberReferenceId and show up in its ReferenceResults list.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FiberReferenceResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(FiberReference))]
        public int FiberReferenceId { get; set; }
        public FiberWire FiberWire { get; set; }
        public Wavelength Wavelength { get; set; }
        public double Power { get; set; }
        public double V0 { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public FiberReference FiberReference { get; set; }
    }
}

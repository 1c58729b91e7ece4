/*
 * A settable record of one OTDR event: its start and end positions, loss, reflectance, event kind
 * and its own result, implementing IOTDREvent.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;

namespace Twilight.Module.Database.Models
{
    class OTDREventImp : IOTDREvent
    {
        public ResultType ResultType { get; set; }
        /// <summary>
        /// Positions here are signed ints, whereas the trace data stores its positions as uint.
        /// </summary>
        public int StartPosition { get; set; }
        public int EndPosition { get; set; }
        public double Loss { get; set; }
        public double Reflectance { get; set; }
        public EventType EventType { get; set; }
    }
}

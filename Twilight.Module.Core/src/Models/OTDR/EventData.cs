/*
 * One OTDR event row, with its position range, loss, distance, event type and reflection, joined
 * many-to-one to OTDRTestResult by OTDRTestResultId. Unlike EventData1 and EventData2, it has no
 * ReflectionString column.
 */
using SQLiteNetExtensions.Attributes;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using SQLite;

namespace Twilight.Module.Core.Models.OTDR
{
    public class EventData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(OTDRTestResult))]
        public int OTDRTestResultId { get; set; }
        public ResultType ResultType { get; set; }
        public int StartPosition { get; set; }
        public int EndPosition { get; set; }
        public double Loss { get; set; }
        public double Distance { get; set; }
        public EventType EventType { get; set; }
        public double Reflection { get; set; }
        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public OTDRTestResult OTDRTestResult { get; set; }
    }
}

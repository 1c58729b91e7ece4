/*
 * One OTDR event for the second wavelength; OTDRTestResult gathers these in Wavelength2EventDatas
 * through OTDRTestResultId. It matches EventData1 field for field, so a change to one usually
 * needs the same change in the other.
 */
using SQLiteNetExtensions.Attributes;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using SQLite;

namespace Twilight.Module.Core.Models.OTDR
{
    public class EventData2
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
        /// <summary>
        /// Kept next to the numeric Reflection, and nothing here keeps the two in step, so each one
        /// is set separately.
        /// </summary>
        public string ReflectionString { get; set; }
        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public OTDRTestResult OTDRTestResult { get; set; }
    }
}

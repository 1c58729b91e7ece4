/*
 * Stores the limit name, standard and grade used for an OTDR test as plain text, joined
 * many-to-one to OTDRTestResult through OTDRTestResultId.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Twilight.Module.Core.Models.OTDR
{
    public class TestSettings
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(OTDRTestResult))]
        public int OTDRTestResultId { get; set; }
        public string LimitName { get; set; }
        public string LimitStandard { get; set; }
        public string LimitGrade { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public OTDRTestResult OTDRTestResult { get; set; }
    }
}

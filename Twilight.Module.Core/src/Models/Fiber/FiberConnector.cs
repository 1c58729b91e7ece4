/*
 * Stores the connector name and manufacturer for one fiber test, tied one-to-one to FxTestResult
 * by FxTestResultId; the navigation property is loaded and saved through the extension's cascading
 * calls.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FiberConnector
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(FxTestResult))]
        public int FxTestResultId { get; set; }
        public string Name { get; set; }
        public string Manufacturer { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FxTestResult FxTestResult { get; set; }
    }
}

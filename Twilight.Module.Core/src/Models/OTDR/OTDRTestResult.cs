/*
 * Root record of one OTDR test: it links to the generic TestResult and owns a trace and an event
 * list for each of two wavelengths. Each wavelength uses its own types, so each maps to its own
 * table. Length and the connector and cable names are stored as plain columns, not as links to the
 * fiber models.
 */
using System.Collections.Generic;

namespace Twilight.Module.Core.Models.OTDR
{
    using SQLiteNetExtensions.Attributes;
    using SQLite;
    using Twilight.Module.Core.Models.Fiber;

    public class OTDRTestResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(TestResult))]
        public int TestResultId { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public TestResult TestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public TraceData1 Wavelength1TraceData { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public TraceData2 Wavelength2TraceData { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<EventData1> Wavelength1EventDatas { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<EventData2> Wavelength2EventDatas { get; set; }
        
        public double Length { get; set; }
        public string FiberConnectorName { get; set; }
        public string FiberCableName { get; set; }

        /// <summary>
        /// Not stored; it reads TestResult, so that relationship must be loaded or the getter
        /// throws. Pass and MarginalPass both count as passing, and any other result gives false.
        /// </summary>
        [Ignore]
        public bool OverallPass {
            get
            {
                var Pass = false;
                if (TestResult.ResultType == ResultType.Pass || TestResult.ResultType == ResultType.MarginalPass)
                    Pass = true;

                return Pass;
            }
        }
    }
}

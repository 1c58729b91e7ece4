/*
 * Describes a copper connector as a single SQLite row: name, maker, connector type and performance
 * grade. Like the cable model, it carries separate foreign keys for AQ, MV and Cu test results,
 * each paired with a cascading one-to-one property, so the same row shape can belong to any of
 * those result kinds.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Copper
{
    #region CopperConnector Class 정의
    public class CopperConnector
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The three key columns are independent. Whichever owner kind is not used keeps 0 unless
        /// assigned.
        /// </summary>
        [ForeignKey(typeof(AQTestResult))]
        public int AQTestResultId { get; set; }
        [ForeignKey(typeof(MVTestResult))]
        public int MVTestResultId { get; set; }
        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }

        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public CopperConnectorType ConnectorType { get; set; }
        public PerformanceGrade PerformanceGrade { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public AQTestResult AQTestResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public MVTestResult MVTestResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }
    }
    #endregion
}

/*
 * Describes a copper cable as a single SQLite row: name, maker, cable type, performance grade,
 * pair combination, NVP and impedance. It carries three foreign-key columns, so the same row shape
 * can hang under an AQ, MV or Cu test result. Each owner is reachable through a one-to-one
 * property that SQLiteNetExtensions reads or writes together with the cable when cascading.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Copper
{
    #region CopperCable Class 정의
    public class CopperCable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Each key holds the Id of one kind of owner. A cable tied to only one kind of result
        /// keeps the int default of 0 in the other two unless they are set.
        /// </summary>
        [ForeignKey(typeof(AQTestResult))]
        public int AQTestResultId { get; set; }
        [ForeignKey(typeof(MVTestResult))]
        public int MVTestResultId { get; set; }
        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }

        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public CopperCableType CableType { get; set; }
        public PerformanceGrade PerformanceGrade { get; set; }
        public PairCombination PairCombo { get; set; }
        public double NVP { get; set; }
        public double Impedance { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public AQTestResult AQTestResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public MVTestResult MVTestResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }
    }
    #endregion
}

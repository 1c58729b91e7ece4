/*
 * Stores the wiremap outcome of a test as a SQLite row that may link to an AQTestResult,
 * MVTestResult or CuTestResult through three separate foreign keys. It owns its WireResult rows
 * through a cascading one-to-many relation.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using Twilight.Infrastructure.Serializers;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Copper
{
    public class WiremapResult
    {
        /// <summary>
        /// Starting with an empty WireResults list lets callers add wires before the row is saved
        /// or loaded.
        /// </summary>
        public WiremapResult()
        {
            WireResults = new List<WireResult>();
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(AQTestResult))]
        public int AQTestResultId { get; set; }

        [ForeignKey(typeof(MVTestResult))]
        public int MVTestResultId { get; set; }

        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }

        public ResultType Result { get; set; }

        public bool IsACShieldGood { get; set; }

        public double ACShieldLocalFaultDistance { get; set; }

        public double ACShieldRemoteFaultDistance { get; set; }

        /// <summary>
        /// Because all operations cascade, inserting, reading or deleting with children also covers
        /// these wire rows.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<WireResult> WireResults { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public AQTestResult AQTestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public MVTestResult MVTestResult { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }
    }
}

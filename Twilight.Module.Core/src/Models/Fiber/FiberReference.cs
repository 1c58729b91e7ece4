/*
 * Stores the reference record for one fiber test, with jumper method, delay and timestamp, and
 * owns a list of FiberReferenceResult rows that point back to it through FiberReferenceId.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
using System;
using System.Collections.Generic;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FiberReference
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(FxTestResult))]
        public int FxTestResultId { get; set; }
        public FiberJumperMethod JumperMethod { get; set; }
        public int Delay { get; set; }
        public DateTime Timestamp { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FiberReferenceResult> ReferenceResults { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FxTestResult FxTestResult { get; set; }
    }
}

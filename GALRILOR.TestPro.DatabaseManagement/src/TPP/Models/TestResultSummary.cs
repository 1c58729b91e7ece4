/*
 * A stored row summarising one test result: label, time, operator, length, worst margins and a raw
 * TPDX byte array, kept under a hierarchy id.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using SQLite;
using System;

namespace GALRILOR.TestPro.DatabaseManagement.TPP.Models
{
    public class TestResultSummary : EntityBase, ITestResultSummary
    {        
        /// <summary>
        /// Indexed so rows can be looked up by hierarchy id.
        /// </summary>
        [Indexed]
        public int HierarchyId { get; set; }
        public string LimitName { get; set; }
        public ResultType ResultType { get; set; }
        public string Label { get; set; }
        public string Profile { get; set; }
        public string Project { get; set; }
        public DateTime TestTime { get; set; }
        public string Operator { get; set; }
        public double Length { get; set; }
        public double WorstMargin1 { get; set; }
        public double WorstMargin2 { get; set; }
        public double WorstMargin3 { get; set; }
        public double WorstMarginDelay { get; set; }
        public double WorstMarginDelaySkew { get; set; }
        public double WorstMarginResistance { get; set; }
        /// <summary>
        /// sqlite-net stores a byte array as a BLOB column.
        /// </summary>
        public byte[] TPDX { get; set; }
    }


}

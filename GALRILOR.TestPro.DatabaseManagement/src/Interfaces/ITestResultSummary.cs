/*
 * Flat summary row for one test. It has a settable Id, label, length, limit name, operator,
 * profile, project, result type and time. It also holds a TPDX byte array and six worst-margin
 * values: three numbered ones plus delay, delay skew and resistance.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface ITestResultSummary
    {
        int Id { get; set; }
        string Label { get; set; }
        double Length { get; set; }
        string LimitName { get; set; }
        string Operator { get; set; }
        string Profile { get; set; }
        string Project { get; set; }
        ResultType ResultType { get; set; }
        DateTime TestTime { get; set; }
        byte[] TPDX { get; set; }
        double WorstMargin1 { get; set; }
        double WorstMargin2 { get; set; }
        double WorstMargin3 { get; set; }
        double WorstMarginDelay { get; set; }
        double WorstMarginDelaySkew { get; set; }
        double WorstMarginResistance { get; set; }
    }
}

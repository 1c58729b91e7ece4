/*
 * Stores the propagation delay and delay skew part of a Cu test as one SQLite row, linked
 * one-to-one to its CuTestResult. For each of the four pairs (12, 36, 45, 78) it keeps a delay
 * value, a skew value, a verdict for each, and a delay limit. ResultDelay and ResultDelaySkew sit
 * beside the per-pair verdicts.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Copper
{
    #region DelayResult Class 정의
    public class DelayResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }
        public ResultType ResultDelay { get; set; }
        public ResultType ResultDelaySkew { get; set; }
        public ResultType ResultData12 { get; set; }
        public ResultType ResultData36 { get; set; }
        public ResultType ResultData45 { get; set; }
        public ResultType ResultData78 { get; set; }
        public ResultType ResultDelaySkew12 { get; set; }
        public ResultType ResultDelaySkew36 { get; set; }
        public ResultType ResultDelaySkew45 { get; set; }
        public ResultType ResultDelaySkew78 { get; set; }

        public double Data12 { get; set; }
        public double Data36 { get; set; }
        public double Data45 { get; set; }
        public double Data78 { get; set; }
        public double DelaySkew12 { get; set; }
        public double DelaySkew36 { get; set; }
        public double DelaySkew45 { get; set; }
        public double DelaySkew78 { get; set; }

        public double Limit12 { get; set; }
        public double Limit36 { get; set; }
        public double Limit45 { get; set; }
        public double Limit78 { get; set; }
        /// <summary>
        /// There is one skew limit for all four pairs, while delay has a separate limit per pair.
        /// </summary>
        public double LimitDelaySkew { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }
    }
    #endregion
}

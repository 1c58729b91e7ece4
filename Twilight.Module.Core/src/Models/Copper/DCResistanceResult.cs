/*
 * Stores the DC resistance part of a Cu test as one flat SQLite row. There is one child row per
 * CuTestResult, joined through CuTestResultId. Values are laid out per wire pair, with pairs named
 * by their pins: 12, 36, 45 and 78. For each pair the row holds plus and minus readings, an LR and
 * a UB value, a result for each, and a limit for each. Six more UB values and results cover every
 * pair-to-pair combination. ResultType fields hold a per-measurement verdict beside the overall
 * Result.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Copper
{
    #region DCResistanceResult Class 정의
    public class DCResistanceResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }
        public ResultType Result { get; set; }
        /// <summary>
        /// Each pair has a Plus and a Minus reading, so eight readings cover the four pairs.
        /// </summary>
        public double DataPlus12 { get; set; }
        public double DataMinus12 { get; set; }
        public double DataPlus36 { get; set; }
        public double DataMinus36 { get; set; }
        public double DataPlus45 { get; set; }
        public double DataMinus45 { get; set; }
        public double DataPlus78 { get; set; }
        public double DataMinus78 { get; set; }

        public double LimitLR12 { get; set; }
        public double LimitLR36 { get; set; }
        public double LimitLR45 { get; set; }
        public double LimitLR78 { get; set; }

        public double LimitUB12 { get; set; }
        public double LimitUB36 { get; set; }
        public double LimitUB45 { get; set; }
        public double LimitUB78 { get; set; }
        /// <summary>
        /// This is the only UB limit without a pair suffix. It sits beside the six pair-to-pair UB
        /// values below, while each single-pair UB has its own limit above.
        /// </summary>
        public double LimitUBP2P { get; set; }
        public double LR12 { get; set; }
        public double LR36 { get; set; }
        public double LR45 { get; set; }
        public double LR78 { get; set; }
        public ResultType ResultLR12 { get; set; }
        public ResultType ResultLR36 { get; set; }
        public ResultType ResultLR45 { get; set; }
        public ResultType ResultLR78 { get; set; }

        public double UB12 { get; set; }
        public double UB36 { get; set; }
        public double UB45 { get; set; }
        public double UB78 { get; set; }
        public ResultType ResultUB12 { get; set; }
        public ResultType ResultUB36 { get; set; }
        public ResultType ResultUB45 { get; set; }
        public ResultType ResultUB78 { get; set; }

        /// <summary>
        /// Four pairs taken two at a time give six combinations (4×3/2 = 6): 12-36, 12-45, 12-78,
        /// 36-45, 36-78 and 45-78. Each combination has a value here and a result below.
        /// </summary>
        public double UB1236 { get; set; }
        public double UB1245 { get; set; }
        public double UB1278 { get; set; }
        public double UB3645 { get; set; }
        public double UB3678 { get; set; }
        public double UB4578 { get; set; }

        public ResultType ResultUB1236 { get; set; }
        public ResultType ResultUB1245 { get; set; }
        public ResultType ResultUB1278 { get; set; }
        public ResultType ResultUB3645 { get; set; }
        public ResultType ResultUB3678 { get; set; }
        public ResultType ResultUB4578 { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }
    }
    #endregion
}

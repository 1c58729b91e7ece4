/*
 * Holds one summarized test record for display: identifying text, test time, pass/fail states,
 * worst-case margins and four pair values. It also keeps a per-point float series as a byte blob.
 * Only Label, Project and Operator raise change notifications through BindableBase. Every other
 * property is a plain auto-property, so a bound view does not refresh when one of them is assigned
 * later. LocalValueDetail converts to and from LocalValueDetailBlobbed on every access.
 */
using Prism.Mvvm;
using System.Collections.Generic;
using Twilight.Infrastructure.Serializers;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using System;

namespace Twilight.Module.Database.Models
{
    public class SummaryTestResult : BindableBase
    {
        #region Fields

        private string _label;
        private string _project;
        private string _operator;
        /// <summary>
        /// Each instance owns its own serializer, which LocalValueDetail uses in both directions.
        /// </summary>
        private FloatSerializer _floatSerializer = new FloatSerializer();

        #endregion Fields

        #region Properties

        public string Limit { get; set; }

        public ResultType ResultType { get; set; }

        /// <summary>
        /// 线路号
        /// </summary>
        public string Label
        {
            get => _label; set
            {
                // SetProperty stores the value and raises PropertyChanged only when it differs
                // from the current one.
                SetProperty(ref _label, value);
            }
        }

        public string Profile { get; set; }

        public string Project
        {
            get => _project; set
            {
                SetProperty(ref _project, value);
            }
        }

        public DateTime TestTime { get; set; }

        /// <summary>
        /// Assigned separately from TestTime; nothing in this class keeps the two in step.
        /// </summary>
        public string TestTimeString { get; set; }

        public string Operator
        {
            get => _operator; set
            {
                SetProperty(ref _operator, value);
            }
        }

        public TestResult TestResult { get; set; }

        public double? Length { get; set; }

        public string WorstMargin1 { get; set; }

        public string WorstMargin2 { get; set; }

        public string WorstMargin3 { get; set; }

        public string WorstMarginDelay { get; set; }

        public string WorstMarginDelaySkew { get; set; }

        public string WorstMarginResistance { get; set; }

        /// <summary>
        /// The fail flags are independent of the margin strings and result values; this class
        /// derives none of them from the others.
        /// </summary>
        public bool IsW1Fail { get; set; }

        public bool IsW2Fail { get; set; }

        public bool IsW3Fail { get; set; }

        public bool IsDelayFail { get; set; }

        public bool IsDelaySkewFail { get; set; }

        public bool IsResistanceFail { get; set; }

        /// <summary>
        /// 插头/CP, "N/A"
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public RFType RFType { get; set; }

        /// <summary>
        /// 最小裕量(数值)
        /// </summary>
        public double? WorstMargin { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public ResultType Result { get; set; }

        public double DelayMargin { get; set; }

        public double DelaySkewMargin { get; set; }

        public double DCResistanceMargin { get; set; }

        public ResultType DelayResult { get; set; }

        public ResultType DelaySkewResult { get; set; }

        public ResultType DCResistanceResult { get; set; }

        public double Data12 { get; set; }

        public double Data36 { get; set; }

        public double Data45 { get; set; }

        public double Data78 { get; set; }

        /// <summary>
        /// Stored form of LocalValueDetail; assigning this directly changes what the list property
        /// returns on its next read.
        /// </summary>
        public byte[] LocalValueDetailBlobbed { get; set; }

        /// <summary>
        /// Each get deserializes the blob anew. In this class, the blob is rewritten only when a
        /// list is assigned through the setter, which serializes it back into
        /// LocalValueDetailBlobbed.
        /// </summary>
        public List<float> LocalValueDetail
        {
            get => _floatSerializer.Deserialize(LocalValueDetailBlobbed);
            set => LocalValueDetailBlobbed = _floatSerializer.Serialize(value);
        }

        #endregion Properties
    }
}

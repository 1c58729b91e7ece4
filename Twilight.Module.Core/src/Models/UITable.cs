/*
 * Flat, display-ready row for one test result, stored in SQLite and keyed to its TestResult. It
 * holds label, profile, project, operator, length and worst-margin texts, with a fail flag for
 * each margin.
 */
using Prism.Mvvm;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Twilight.Module.Core.Models
{
    /// <summary>
    /// Although the class derives from BindableBase, every property is a plain auto-property, so
    /// changing one raises no PropertyChanged.
    /// </summary>
    public class UITable : BindableBase
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(TestResult))]
        public int TestResultId { get; set; }
        [MaxLength(50)]
        public string Limit { get; set; }

        public ResultType ResultType { get; set; }
        
        [MaxLength(50)]
        public string Label { get; set; }
        [MaxLength(50)]
        public string Profile { get; set; }
        [MaxLength(50)]
        public string Project { get; set; }
        public DateTime TestTime { get; set; }
        public string TestTimeString { get; set; }

        [MaxLength(50)]
        public string Operator { get; set; }
        public double? Length { get; set; }

        /// <summary>
        /// Margins are kept as preformatted text, and each pairs with the Is...Fail flag for the
        /// same measurement below.
        /// </summary>
        public string WorstMargin1 { get; set; }
        public string WorstMargin2 { get; set; }
        public string WorstMargin3 { get; set; }
        public string WorstMarginDelay { get; set; }
        public string WorstMarginDelaySkew { get; set; }
        public string WorstMarginResistance { get; set; }

        public bool IsW1Fail { get; set; }
        public bool IsW2Fail { get; set; }
        public bool IsW3Fail { get; set; }
        public bool IsDelayFail { get; set; }
        public bool IsDelaySkewFail { get; set; }
        public bool IsResistanceFail { get; set; }
    }
}

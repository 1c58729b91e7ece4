/*
 * Stores the per-pair length figures and limits of one copper test as a SQLite row, linked
 * one-to-one to its CuTestResult. From the pairs that result marks valid, it derives one overall
 * length.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using System.Linq;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Models.Copper
{
    public class LengthResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }

        public ResultType Result { get; set; }

        public ResultType ResultData12 { get; set; }

        public ResultType ResultData36 { get; set; }

        public ResultType ResultData45 { get; set; }

        public ResultType ResultData78 { get; set; }

        public double Data12 { get; set; }

        public double Data36 { get; set; }

        public double Data45 { get; set; }

        public double Data78 { get; set; }

        public double PairShield { get; set; }
        public double Limit12 { get; set; }
        public double Limit36 { get; set; }
        public double Limit45 { get; set; }
        public double Limit78 { get; set; }

        /// <summary>
        /// Read by OverallLength for its pair flags.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }

        /// <summary>
        /// Not stored. It returns the smallest length among pairs flagged in
        /// CuTestResult.PairWiseValid, or 0 if none are flagged, so CuTestResult must be loaded
        /// first. With pairs 12 and 45 flagged at 50.2 and 49.8, it returns 49.8.
        /// </summary>
        [Ignore]
        public double OverallLength
        {
            get
            {
                List<double> allLength = new List<double>();

                if(CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12))
                    allLength.Add(this.Data12);
                if (CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36))
                    allLength.Add(this.Data36);
                if (CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45))
                    allLength.Add(this.Data45);
                if (CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78))
                    allLength.Add(this.Data78);

                return allLength.Count > 0 ? allLength.Min() : 0;
            }
        }
    }
}

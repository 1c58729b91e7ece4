/*
 * Stores signal-to-noise readings for four pairs at one connection speed, plus a limit, and can
 * belong to either an AQTestResult or an MVTestResult through separate foreign keys; an unset int
 * key stays 0.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace Twilight.Module.Core.Models.NetworkTest
{
    public class SNRResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(AQTestResult))]
        public int AQTestResultId { get; set; }
        [ForeignKey(typeof(MVTestResult))]
        public int MVTestResultId { get; set; }
        public NetworkConnectionSpeed ConnectionSpeed { get; set; }
        public bool IsConnected { get; set; }
        public double? PairA { get; set; }
        public double? PairB { get; set; }
        public double? PairC { get; set; }
        public double? PairD { get; set; }
        public double Limit { get; set; }
        /// <summary>
        /// Not stored, and it checks only PairA for null. Min over nullable values skips nulls, so
        /// A 38.2, B null, C 35.1, D 40 gives 35.1, while a null PairA gives null whatever the
        /// other pairs hold.
        /// </summary>
        [Ignore]
        public double? WorstSNR => PairA != null ? new List<double?>
                                                        {
                                                            PairA,
                                                            PairB,
                                                            PairC,
                                                            PairD
                                                        }.Min() : null;

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public AQTestResult AQTestResult { get; set; }
        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public MVTestResult MVTestResult { get; set; }
    }
}

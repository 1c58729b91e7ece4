/*
 * Holds one copper test as the root of its SQLite object graph. It ties itself to a general
 * TestResult through TestResultId. It owns the cable, connector and limit descriptions, plus
 * wiremap, length, DC resistance, delay and a list of RF results, all cascading, so a recursive
 * insert, read or delete from here reaches every part. Scalar fields record the outcome, wiring
 * and limit choices, and the sweep and locator point counts. The sweep frequency list is stored as
 * a byte blob because SQLite has no list column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Infrastructure.Serializers;

namespace Twilight.Module.Core.Models.Copper
{
    #region CuTestResult Class 정의
    public class CuTestResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// This class stores the key to its parent TestResult. The child models below store the key
        /// back to this one instead.
        /// </summary>
        [ForeignKey(typeof(TestResult))]
        public int TestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public TestResult TestResult { get; set; }

        /// <summary>
        /// There is no key column here for the cable, connector or limit. SQLiteNetExtensions finds
        /// each through the CuTestResultId column on that child type.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CopperCable CopperCable { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CopperConnector CopperConnector { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CopperLimit CopperLimit { get; set; }

        public ResultType OverallResult { get; set; }
        public int LearnNVP { get; set; }
        public bool IsT568A { get; set; }
        public bool IsELTCTL { get; set; }
        public WiringCodeType WiringCode { get; set; }
        public CopperTestType TestType { get; set; }
        public PairType PairType { get; set; }
        public PairWiseFlag PairWiseValid { get; set; }
        public PairComboFlag PairComboValid { get; set; }
        public PairComboACRFFlag PairComboACRFValid { get; set; }
        public CopperLimitGrade LimitGrade { get; set; }
        public CopperLimitInterface LimitInterface { get; set; }
        public CopperTestOptions TestOptions { get; set; }
        public int TotalSweepFreqPts { get; set; }
        public int TotalLocatorPts { get; set; }
        public int TotalShieldLocatorPts { get; set; }
        public double LocatorStepSize { get; set; }
        public bool Enable3dBRule { get; set; }
        public bool Enable4dBRule { get; set; }
        public int IL3dBFreq { get; set; }
        public int IL4dBFreq { get; set; }

        /// <summary>
        /// Ignored by the mapper. The getter rebuilds the list from SweepFreqBlobbed on every read,
        /// and only the setter rewrites the blob. Changing the returned list in place therefore
        /// leaves the stored bytes as they were until the whole list is assigned back.
        /// </summary>
        [Ignore]
        public List<Int32> SweepFreq
        {
            get { return _intSerializer.Deserialize(SweepFreqBlobbed); }
            set { SweepFreqBlobbed = _intSerializer.Serialize(value); }
        }
        /// <summary>
        /// The persisted column behind SweepFreq, written by IntSerializer.
        /// </summary>
        public byte[] SweepFreqBlobbed { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public WiremapResult WiremapResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public LengthResult LengthResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public DCResistanceResult DCResistanceResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public DelayResult DelayResult { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<RFResult> RFResults { get; set; }

        /// <summary>
        /// Each CuTestResult creates its own serializer instance. SweepFreq uses it in both
        /// directions.
        /// </summary>
        private IntSerializer _intSerializer = new IntSerializer();
    }
    #endregion
}

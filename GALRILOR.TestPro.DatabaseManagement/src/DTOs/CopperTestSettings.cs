/*
 * Mutable copper test configuration behind ICuTestSettings, which BlockSerializerFactory sends to
 * CopperTestSettingsSerializer. It combines limit identity, wiring options, test type, pair flag
 * enums, sweep setup and insertion-loss frequencies in one record.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class CopperTestSettings : ICuTestSettings
    {
        public string LimitName { get; set; }
        public string LimitStandard { get; set; }
        public CopperLimitGrade LimitGrade { get; set; }
        public CopperLimitInterface LimitInterface { get; set; }
        public WiringColor WiringColor { get; set; }
        public WiringConstruction WiringConstruction { get; set; }
        public CopperTestType TestType { get; set; }
        public PairWiseFlag PairWiseFlag { get; set; }
        public PairComboFlag PairComboFlag { get; set; }
        public PairComboACRFFlag PairComboACRFFlag { get; set; }
        /// <summary>
        /// This count is stored separately from the SweepFreq array, so whoever fills the record
        /// must keep the two consistent.
        /// </summary>
        public int TotalSweepPoints { get; set; }
        public int[] SweepFreq { get; set; }
        public short IL3dBFreq { get; set; }
        public short IL4dBFreq { get; set; }
        public PairType PairType { get; set; }
    }
}

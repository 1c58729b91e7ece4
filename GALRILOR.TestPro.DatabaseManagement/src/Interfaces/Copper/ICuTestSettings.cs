/*
 * Copper test settings stored with the result: the limit's identity, sweep points, pair selections
 * and wiring choices. ICuTestResult holds them.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuTestSettings
    {
        short IL3dBFreq { get; set; }
        short IL4dBFreq { get; set; }
        CopperLimitGrade LimitGrade { get; set; }
        CopperLimitInterface LimitInterface { get; set; }
        string LimitName { get; set; }
        string LimitStandard { get; set; }
        /// <summary>
        /// All three pair selections are Flags enums, so any subset can be stored; PAIR_12 |
        /// PAIR_45 in PairWiseFlag is 5.
        /// </summary>
        PairComboACRFFlag PairComboACRFFlag { get; set; }
        PairComboFlag PairComboFlag { get; set; }
        PairWiseFlag PairWiseFlag { get; set; }
        int[] SweepFreq { get; set; }
        CopperTestType TestType { get; set; }
        int TotalSweepPoints { get; set; }
        WiringColor WiringColor { get; set; }
        WiringConstruction WiringConstruction { get; set; }
        PairType PairType { get; set; }
    }
}

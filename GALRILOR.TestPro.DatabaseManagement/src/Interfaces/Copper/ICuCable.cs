/*
 * Settable copper cable description; ICuTestResult, IAQTestResult and IMVTestResult each hold one.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuCable
    {
        string Name { get; set; }
        string Manufacturer { get; set; }
        CopperCableType CableType { get; set; }
        PerformanceGrade PerformanceGrade { get; set; }
        /// <summary>
        /// PairCombination is a Flags enum, so this property can hold several pairs at once.
        /// </summary>
        PairCombination PairCombo { get; set; }
        double NVP { get; set; }
        double Impedance { get; set; }
    }
}

/*
 * Mutable copper cable description behind ICuCable: name and maker, enum-coded type, grade and
 * pair combination, and NVP and impedance as doubles. BlockSerializerFactory sends ICuCable to
 * CopperCableSerializer.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class CopperCable : ICuCable
    {
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public CopperCableType CableType { get; set; }
        public PerformanceGrade PerformanceGrade { get; set; }
        public PairCombination PairCombo { get; set; }
        public double NVP { get; set; }
        public double Impedance { get; set; }
    }
}

/*
 * A settable data class that implements IFxCable and describes a fiber cable by name,
 * manufacturer, performance grade and two refractive indices.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;

namespace Twilight.Module.Database.Models
{
    class FxCableImp : IFxCable
    {
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public FiberPerformanceGrade PerformanceGrade { get; set; }
        /// <summary>
        /// Both refractive indices stay 0 until assigned, and nothing here checks their range.
        /// </summary>
        public double RefractiveIdx1 { get; set; }
        public double RefractiveIdx2 { get; set; }
    }
}

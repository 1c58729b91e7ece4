/*
 * Contract for a fiber cable's stored properties: name, manufacturer, performance grade and two
 * refractive index values.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxCable
    {
        string Name { get; set; }
        string Manufacturer { get; set; }
        Enums.FiberPerformanceGrade PerformanceGrade { get; set; }
        double RefractiveIdx1 { get; set; }
        double RefractiveIdx2 { get; set; }
    }
}

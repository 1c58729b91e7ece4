/*
 * Contract for one reference reading per fiber and wavelength, holding a power and a V0 value.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxReferenceResult
    {
        Enums.FiberWire FiberWire { get; set; }
        Enums.Wavelength Wavelength { get; set; }
        double Power { get; set; }
        double V0 { get; set; }
    }
}

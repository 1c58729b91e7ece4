/*
 * Contract for one fiber loss measurement, keyed by direction, fiber and wavelength, with its
 * result, loss and margin.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxLossResult
    {
        Enums.FiberDirection FiberDirection { get; set; }
        Enums.FiberWire FiberWire { get; set; }
        Enums.Wavelength Wavelength { get; set; }
        Enums.ResultType Result { get; set; }
        double Loss { get; set; }
        double Margin { get; set; }
    }
}

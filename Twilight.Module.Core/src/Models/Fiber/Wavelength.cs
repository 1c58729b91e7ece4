/*
 * Selects the lower or higher of two wavelengths, 0 or 1.
 */
namespace Twilight.Module.Core.Models.Fiber
{
    public enum Wavelength
    {
        LowerLambda,
        HigherLambda
    }
}

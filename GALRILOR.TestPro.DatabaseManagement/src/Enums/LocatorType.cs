/*
 * Locator kinds for ICuLocatorResult.LocatorType, numbered 0 to 3, with Impedance as the default.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum LocatorType
    {
        Impedance = 0,
        NEXTLocator = 1,
        RLLocator = 2,
        ShieldLocator = 3
    };
}

/*
 * Two choices coded 0 and 1; the default zero is LowerLambda.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum Wavelength
    {
        LowerLambda = 0,
        HigherLambda = 1
    }
}

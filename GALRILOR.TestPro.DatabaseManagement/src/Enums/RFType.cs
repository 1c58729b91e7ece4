/*
 * Kind of RF measurement in ICuRFResult.RFType: eleven consecutive codes from IL at 0 to Impedance
 * at 10.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum RFType
    {
        IL = 0,
        RL = 1,
        NEXT = 2,
        ACRF = 3,
        ACRN = 4,
        PSNEXT = 5,
        PSACRF = 6,
        PSACRN = 7,
        TCL = 8,
        ELTCTL = 9,
        Impedance = 10
    };
}

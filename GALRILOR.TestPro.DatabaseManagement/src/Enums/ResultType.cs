/*
 * Outcome codes 0 to 5; zero, the default, reads as PASS.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum ResultType
    {
        PASS = 0,
        FAIL = 1,
        MPAS = 2,
        MFAI = 3,
        INFO = 4,
        NTES = 5
    };
}

/*
 * Status codes for TPP database calls: success, or the addressed test result does not exist.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPP
{
    public enum TPPError
    {
        NoError,
        TestResultNotExist
    }
}

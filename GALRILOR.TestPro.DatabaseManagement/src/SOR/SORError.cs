/*
 * Status codes for SOR load and save: success, wrong block ID, or size mismatch.
 */
namespace GALRILOR.TestPro.DatabaseManagement.SOR
{
    public enum SORError
    {
        NoError,
        IncorrectBlockID,
        SizeMismatch,
    }
}

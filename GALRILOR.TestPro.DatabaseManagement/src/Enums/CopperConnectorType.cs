/*
 * Shielding choice for ICuConnector; a default zero reads as Shielded.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum CopperConnectorType
    { 
        Shielded = 0,
        Unshielded = 1,
    }
}

/*
 * Three pairings coded 0 to 2; only the last lists all four pairs.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PoECablePairing
    { 
        pair_12_36 = 0,
        pair_45_78 = 1,
        pair_12_36_45_78 = 2,
    }
}

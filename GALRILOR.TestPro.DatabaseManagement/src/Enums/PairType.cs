/*
 * Pair layouts coded 0 to 3; the default zero is Copper4Pairs.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PairType
    {
        Copper4Pairs = 0,
        Copper2Pairs = 1,
        Copper1Pair = 2,
        COAXWire = 3,
    }
}

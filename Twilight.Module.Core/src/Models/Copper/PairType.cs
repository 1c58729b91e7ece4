/*
 * Pair layout of a copper cable, or coax wire, indexed 0 to 3.
 */
namespace Twilight.Module.Core.Models.Copper
{
    public enum PairType
    {
        Copper4Pairs,
        Copper2Pairs,
        Copper1Pair,
        COAXWire
    }
}

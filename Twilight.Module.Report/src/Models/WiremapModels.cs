/*
 * Wire layouts that IWiremapDrawing.GetWiremapDrawing takes as its drawType, plus one limit name
 * held as a string constant.
 */
namespace Twilight.Module.Report.Models
{
    public enum DrawWireType
    {
        Copper4PairsNoShield,
        Copper4Pairs,
        Copper2Pairs,
        Copper1Pair,
        COAX
    }

    public static class LimitNames
    {
        public const string IEEE_802_3 = "IEEE 802.3";
    }
}

/*
 * One Flags bit per pair, so Pair_12 | Pair_78 is 9 and No_Pair means none. ICuCable.PairCombo
 * holds it.
 */
using System;
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    [Flags]
    public enum PairCombination
    { 
        No_Pair = 0,
        Pair_12 = 0x00000001,
        Pair_36 = 0x00000002,
        Pair_45 = 0x00000004,
        Pair_78 = 0x00000008
    }
}

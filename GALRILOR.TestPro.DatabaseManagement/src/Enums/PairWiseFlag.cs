/*
 * Bit form of PairWise: PAIR_78, which is 3 there, becomes 1 shifted left 3, or 0x8.
 */
using System;
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    [Flags]
    public enum PairWiseFlag
    {
        PAIR_12 = 0x00000001,
        PAIR_36 = 0x00000002,
        PAIR_45 = 0x00000004,
        PAIR_78 = 0x00000008,
    };
}

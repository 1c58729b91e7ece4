/*
 * Bit form of PairComboACRF: each bit is 1 shifted left by the matching PairComboACRF value. So
 * PAIR_3612 (3) is 0x8 and PAIR_7845 (11) is 0x800. There is no zero member.
 */
using System;
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    [Flags]
    public enum PairComboACRFFlag
    {
        PAIR_1236 = 0x00000001,
        PAIR_1245 = 0x00000002,
        PAIR_1278 = 0x00000004,
        PAIR_3612 = 0x00000008,
        PAIR_3645 = 0x00000010,
        PAIR_3678 = 0x00000020,
        PAIR_4512 = 0x00000040,
        PAIR_4536 = 0x00000080,
        PAIR_4578 = 0x00000100,
        PAIR_7812 = 0x00000200,
        PAIR_7836 = 0x00000400,
        PAIR_7845 = 0x00000800
    };
}

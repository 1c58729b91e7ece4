/*
 * Bit form of PairCombo: each bit is 1 shifted by the PairCombo value, so PAIR_4578 (5) is 0x20.
 */
using System;
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    [Flags]
    public enum PairComboFlag
    {
        PAIR_1236 = 0x00000001,
        PAIR_1245 = 0x00000002,
        PAIR_1278 = 0x00000004,
        PAIR_3645 = 0x00000008,
        PAIR_3678 = 0x00000010,
        PAIR_4578 = 0x00000020,
    };
}

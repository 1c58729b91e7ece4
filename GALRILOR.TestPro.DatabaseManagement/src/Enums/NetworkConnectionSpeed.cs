/*
 * Speed bits marked Flags so they can combine: Speed_1G | Speed_10G is 4 + 32 = 36, and No_Speed
 * is zero.
 */
using System;

namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    [Flags]
    public enum NetworkConnectionSpeed
    {
        No_Speed = 0,
        Speed_10M = 1,
        Speed_100M = 2,
        Speed_1G = 4,
        Speed_2_5G = 8,
        Speed_5G = 16,
        Speed_10G = 32
    }
}

/*
 * One bit per copper pair, so a set of pairs is a bitwise OR.
 */
using System;

namespace Twilight.Module.Core.Models.Copper
{
     [Flags]
     public enum PairCombination
     {
         No_Pair     = 0x00,
         Pair_12     = 0x01,
         Pair_36     = 0x02,
         Pair_45     = 0x04,
         Pair_78     = 0x08,
     }
}

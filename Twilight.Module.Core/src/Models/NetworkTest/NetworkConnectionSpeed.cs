/*
 * Flags enum with one bit per link speed, from bit 0 for 10M to bit 5 for 10G, so a set of speeds
 * is an OR: 1G plus 10G is 0x04 | 0x20 = 0x24. No_Speed, shown as NIL, is the empty set.
 */
using Twilight.Infrastructure.Converters;
using System;
using System.ComponentModel;

namespace Twilight.Module.Core.Models.NetworkTest
{
    [Flags]
    [TypeConverter(typeof(EnumDescriptionTypeConverter<NetworkConnectionSpeed>))]
    public enum NetworkConnectionSpeed
    {
        [Description("NIL")]
        No_Speed    = 0,
        [Description("10M")]
        Speed_10M   = 0x01 << 0,
        [Description("100M")]
        Speed_100M  = 0x01 << 1,
        [Description("1G")]
        Speed_1G    = 0x01 << 2,
        [Description("2.5G")]
        Speed_2_5G  = 0x01 << 3,
        [Description("5G")]
        Speed_5G    = 0x01 << 4,
        [Description("10G")]
        Speed_10G   = 0x01 << 5
    }
}

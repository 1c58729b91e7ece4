/*
 * Fiber test setups with fixed codes: loopback is 0, dual-ended in one direction is 1 and
 * dual-ended in both directions is 2.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models.Fiber
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<FiberConfiguration>))]
    public enum FiberConfiguration
    {
        [Description("Loopback")]
        Loopback = 0,
        [Description("Dual Ended Single Direction")]
        DESD = 0x1,
        [Description("Dual Ended Bi-Direction")]
        DEBD = 0x2
    }
}

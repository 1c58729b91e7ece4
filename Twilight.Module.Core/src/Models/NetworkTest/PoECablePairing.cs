/*
 * Pair groups used, indexed 0 to 2: 12-36, 45-78, or both, shown as 12-36 & 45-78.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;
using System.Reflection;

namespace Twilight.Module.Core.Models.NetworkTest
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<PoECablePairing>))]
    public enum PoECablePairing
    {
        [Description("12-36")]
        pair_12_36,
        [Description("45-78")]
        pair_45_78,
        [Description("12-36 & 45-78")]
        pair_12_36_45_78
    }
}

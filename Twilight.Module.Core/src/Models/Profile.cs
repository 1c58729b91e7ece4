/*
 * Test profiles with codes 1 to 8 and Description display text. No member has code 0, so an unset
 * Profile, which defaults to 0, matches none of them and has no Description to show.
 */
using System.Reflection;
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<Profile>))]
    public enum Profile
    {
        [Description("Certification")]
        CERTIFICATION    = 1,
        [Description("Validation")]
        VALIDATION       = 2,
        [Description("Network Validation")]
        NETWORK_VALIDATION = 3,
        [Description("Copper 2 Pairs")]
        COPPER_2_PAIRS = 4,
        [Description("Coax")]
        COAX = 5,
        [Description("Single Pair Ethernet")]
        SINGLE_PAIR_ETHERNET = 6,
        [Description("MM Fiber")]
        MM_FIBER = 7,
        [Description("SM Fiber")]
        SM_FIBER = 8
    }
}

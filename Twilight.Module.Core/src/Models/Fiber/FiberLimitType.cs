/*
 * Whether fiber results are judged by certification limits or by a loss budget, values 0 and 1.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models.Fiber
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<FiberLimitType>))]
    public enum FiberLimitType
    {
        [Description("Certification")]
        Certification,
        [Description("Loss Budget")]
        LossBudget
    }
}

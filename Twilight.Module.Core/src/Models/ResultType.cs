/*
 * Verdicts with fixed codes 0 to 5 and display text; the marginal verdicts sit between Fail and
 * Info as 2 and 3, and NotTested is 5.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ResultType>))]
    public enum ResultType
    {
        [Description("Pass")]
        Pass = 0x0,
        [Description("Fail")]
        Fail = 0x1,
        [Description("Marginal Pass")]
        MarginalPass = 0x2,
        [Description("Marginal Fail")]
        MarginalFail = 0x3,
        [Description("Info")]
        Info = 0x4,
        [Description("Not Tested")]
        NotTested = 0x5,
    }
}

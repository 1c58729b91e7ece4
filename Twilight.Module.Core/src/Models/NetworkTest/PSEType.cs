/*
 * PSE type choices indexed 0 to 3; the Description shows a range for Type_12 and Type_34, such as
 * 1-2, and a single number otherwise.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;
using System.Reflection;

namespace Twilight.Module.Core.Models.NetworkTest
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<PSEType>))]
    public enum PSEType 
    {
        [Description("1-2")]
        Type_12, 
        [Description("2")]
        Type_2, 
        [Description("3-4")]
        Type_34, 
        [Description("4")]
        Type_4
    }
}

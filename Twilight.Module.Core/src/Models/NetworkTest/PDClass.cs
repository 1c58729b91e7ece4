/*
 * Class choices indexed 0 to 3; the Description gives the class number, so Class_6 has value 2 but
 * shows 6.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models.NetworkTest
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<PDClass>))]
    public enum PDClass
    {
        [Description("3")]
        Class_3,
        [Description("4")]
        Class_4,
        [Description("6")]
        Class_6,
        [Description("8")]
        Class_8
    }
}

using System;

namespace Twilight.Infrastructure.Converters
{
    /// <summary>
    /// Display text of an enum member (the PoE enums of Core); EnumDescriptionTypeConverter shows it
    /// where the member has no [Description].
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumStringAttribute : Attribute
    {
        public EnumStringAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}

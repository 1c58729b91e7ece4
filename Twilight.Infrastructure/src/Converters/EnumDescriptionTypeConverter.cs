/*
 * Converts values of the enum T to and from display text. ConvertTo and ConvertFrom both go
 * through GetDescription, so text read back must match the shown text exactly.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Twilight.Infrastructure.Converters
{
    /// <summary>
    /// Shows an enum member by its [Description] (or [EnumString]) text and reads it back from that text.
    /// A member with neither attribute is shown by its name.
    /// </summary>
    public class EnumDescriptionTypeConverter<T> : EnumConverter where T : struct
    {
        public EnumDescriptionTypeConverter() : base(typeof(T))
        {
        }

        public string GetDescription(T value)
        {
            // Looks up the field by the value's name. A number that names no member finds no
            // field, and is shown as ToString renders it.
            var field = typeof(T).GetField(value.ToString());
            if (field == null)
                return value.ToString();
            // [Description] is checked first, so it wins when a member has both attributes.
            var description = field.GetCustomAttribute<DescriptionAttribute>();
            if (description != null)
                return description.Description;
            var enumString = field.GetCustomAttribute<EnumStringAttribute>();
            if (enumString != null)
                return enumString.Value;
            return value.ToString();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T enumValue)
                return GetDescription(enumValue);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // Scans the members in value order and returns the first whose text matches,
                // comparing case-sensitively. Members that share a text read back as the first of
                // them.
                foreach (T member in Enum.GetValues(typeof(T)))
                {
                    if (GetDescription(member) == text)
                        return member;
                }
            }
            // Text that matches no member falls through to EnumConverter, which tries the member
            // names.
            return base.ConvertFrom(context, culture, value);
        }
    }
}

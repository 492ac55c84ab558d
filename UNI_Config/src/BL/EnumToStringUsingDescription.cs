using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace UNI_Config.BL
{
    /// <summary>
    /// Shows an enum member by the text of its [Description] and reads the member back from that
    /// text; members without one fall back to their names. Where two members share a text, the
    /// first one is read back.
    /// </summary>
    public class EnumToStringUsingDescription : EnumConverter
    {
        public EnumToStringUsingDescription(Type type) : base(type)
        {
        }

        private static DescriptionAttribute Description(FieldInfo field)
        {
            return (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
            {
                FieldInfo field = EnumType.GetField(Enum.GetName(EnumType, value) ?? string.Empty);
                if (field != null && Description(field) != null)
                    return Description(field).Description;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (Description(field) != null && Description(field).Description == text)
                        return field.GetValue(null);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}

/*
 * Converts enum values of T to and from display text taken from each member's
 * DescriptionAttribute, or the member name when none is given. The constructor reflects over every
 * enum name once and fills two lookup tables, one for each direction. ConvertTo and ConvertFrom
 * consult those tables first and pass any other type, or any text not in the table, on to
 * EnumConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace EvteTro.Annotation
{
    public class EnumDescriptionTypeConverter<T> : EnumConverter where T : System.Enum
    {
        private readonly Dictionary<string, T> _reverseLookup;
        private readonly Dictionary<T, string> _lookupFriendlyName;

        public EnumDescriptionTypeConverter()
            : base(typeof(T))
        {
            _reverseLookup = new Dictionary<string, T>();
            _lookupFriendlyName = new Dictionary<T, string>();
            Type type = typeof(T);
            foreach (string name in System.Enum.GetNames(type))
            {
                FieldInfo? field = type.GetField(name);
                Attribute attribute = field?.GetCustomAttribute(typeof(DescriptionAttribute));
                // A DescriptionAttribute whose Description is null counts as absent, so the member
                // name is used instead.
                string friendlyName = attribute is DescriptionAttribute { Description: { } } description ? description.Description : name;
                T value = (T)System.Enum.Parse(type, name);
                // If two members share the same text, the later one overwrites the earlier in the
                // reverse table, so parsing that text yields the member declared last.
                _reverseLookup[friendlyName] = value; _lookupFriendlyName[value] = friendlyName;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T e) return _lookupFriendlyName.TryGetValue(e, out string friendlyName) ? friendlyName : e.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Lookup is exact and case-sensitive under the default string comparer; text that is
            // not found falls through to the base converter.
            if (value is string s && _reverseLookup.TryGetValue(s, out T enumValue)) return enumValue;
            return base.ConvertFrom(context, culture, value);
        }
    }
}

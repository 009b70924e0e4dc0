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
                FieldInfo? fi = type.GetField(name);
                Attribute ca = fi?.GetCustomAttribute(typeof(DescriptionAttribute));
                string ma = ca is DescriptionAttribute { Description: { } } uD ? uD.Description : name;
                T value = (T)System.Enum.Parse(type, name);
                _reverseLookup[ma] = value; _lookupFriendlyName[value] = ma;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T e) return _lookupFriendlyName.TryGetValue(e, out string fN) ? fN : e.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string s && _reverseLookup.TryGetValue(s, out T tV)) return tV;
            return base.ConvertFrom(context, culture, value);
        }
    }
}

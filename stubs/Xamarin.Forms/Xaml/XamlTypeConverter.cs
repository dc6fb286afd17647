// Stand-in for Xamarin.Forms' XAML type converters: turns attribute strings (and values of other types)
// into the property's type: numbers, booleans, enums, named font sizes, Color, Thickness, LayoutOptions,
// GridLength, ImageSource, Keyboard, WebViewSource and types with an implicit conversion.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// Converts XAML attribute strings, and values of other types, to a property's type: nullables,
    /// direct instances, parsed numbers and enums, Color names or hex, Thickness, GridLength,
    /// static LayoutOptions and Keyboard members, implicit or explicit operators, and file image
    /// sources.
    /// </summary>
    internal static class XamlTypeConverter
    {
        internal static object ConvertTo(object value, Type type)
        {
            if (type == null || type == typeof(object))
                return value;
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                if (value == null || (value is string && (string)value == ""))
                    return null;
                type = underlying;
            }
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            string s = value as string;
            if (s != null)
                return FromString(s.Trim(), type);
            if (type == typeof(string))
                return value.ToString();
            object converted;
            if (TryImplicit(value, type, out converted))
                return converted;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type.IsEnum && value is IConvertible)
                return Enum.ToObject(type, value);
            return value;
        }

        private static bool TryImplicit(object value, Type type, out object converted)
        {
            foreach (Type owner in new[] { type, value.GetType() })
            {
                MethodInfo op = owner.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == type
                        && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (op != null)
                {
                    converted = op.Invoke(null, new[] { value });
                    return true;
                }
            }
            converted = null;
            return false;
        }

        private static object FromString(string s, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string))
                return s;
            if (type == typeof(double) || type == typeof(float))
            {
                double d;
                if (double.TryParse(s, NumberStyles.Float, inv, out d))
                    return type == typeof(float) ? (object)(float)d : d;
                NamedSize named;
                // Named sizes are accepted here for any double or float target and are always
                // sized for Label, whereas Xamarin.Forms accepts them only on properties that use
                // its FontSizeConverter.
                if (Enum.TryParse(s, true, out named))
                    return Device.GetNamedSize(named, typeof(Label));
                throw new FormatException("Cannot convert '" + s + "' to a number.");
            }
            if (type == typeof(int))
                return int.Parse(s, inv);
            if (type == typeof(long))
                return long.Parse(s, inv);
            if (type == typeof(bool))
                return bool.Parse(s);
            if (type.IsEnum)
                return Enum.Parse(type, s.Replace(" ", ""), true);
            if (type == typeof(Color))
                return ColorFromString(s);
            if (type == typeof(Thickness))
            {
                double[] p = s.Split(',').Select(x => double.Parse(x.Trim(), inv)).ToArray();
                return p.Length == 1 ? new Thickness(p[0]) : p.Length == 2 ? new Thickness(p[0], p[1]) : new Thickness(p[0], p[1], p[2], p[3]);
            }
            if (type == typeof(LayoutOptions))
                return StaticMember(type, s);
            if (type == typeof(Keyboard))
                return StaticMember(type, s);
            if (type == typeof(GridLength))
            {
                if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase))
                    return GridLength.Auto;
                if (s.EndsWith("*"))
                {
                    string n = s.Substring(0, s.Length - 1);
                    return new GridLength(n.Length == 0 ? 1 : double.Parse(n, inv), GridUnitType.Star);
                }
                return new GridLength(double.Parse(s, inv));
            }
            if (type == typeof(Type))
                return Type.GetType(s);
            if (type == typeof(Uri))
                return new Uri(s, UriKind.RelativeOrAbsolute);
            object converted;
            if (TryImplicit(s, type, out converted))
                return converted;
            if (typeof(ImageSource).IsAssignableFrom(type))
                return ImageSource.FromFile(s);
            throw new FormatException("Cannot convert '" + s + "' to " + type.Name + ".");
        }

        internal static Color ColorFromString(string s)
        {
            if (s.StartsWith("#"))
                return Color.FromHex(s);
            return (Color)StaticMember(typeof(Color), s);
        }

        private static object StaticMember(Type type, string name)
        {
            PropertyInfo p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (p != null)
                return p.GetValue(null);
            FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f != null)
                return f.GetValue(null);
            throw new FormatException("'" + name + "' is not a " + type.Name + ".");
        }
    }
}

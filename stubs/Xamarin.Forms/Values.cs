// Stand-in for Xamarin.Forms' value types and enums: Color, Thickness, Size, Rectangle, LayoutOptions,
// GridLength, Keyboard, NamedSize, FontAttributes, TextAlignment, LineBreakMode, StackOrientation, Aspect,
// ReturnType and the XamlCompilation attribute.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    /// <summary>A colour with R, G, B, A from 0 to 1; Default is "no colour set".</summary>
    public struct Color
    {
        private readonly bool mIsSet;

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        public bool IsDefault { get { return !mIsSet; } }

        public Color(double r, double g, double b, double a)
        {
            R = Clamp(r);
            G = Clamp(g);
            B = Clamp(b);
            A = Clamp(a);
            mIsSet = true;
        }

        public Color(double r, double g, double b) : this(r, g, b, 1)
        {
        }

        public Color(double value) : this(value, value, value, 1)
        {
        }

        private static double Clamp(double v)
        {
            return v < 0 ? 0 : (v > 1 ? 1 : v);
        }

        /// <summary>
        /// Default here is default(Color), so its R, G, B and A read 0, while Xamarin.Forms gives
        /// Color.Default components of -1; code that tests for an unset colour should check
        /// IsDefault rather than the components.
        /// </summary>
        public static Color Default { get { return default(Color); } }

        public static Color FromRgb(int r, int g, int b)
        {
            return FromRgba(r, g, b, 255);
        }

        public static Color FromRgba(int r, int g, int b, int a)
        {
            return new Color(r / 255d, g / 255d, b / 255d, a / 255d);
        }

        public static Color FromRgb(double r, double g, double b)
        {
            return new Color(r, g, b);
        }

        /// <summary>Reads #RGB, #ARGB, #RRGGBB or #AARRGGBB.</summary>
        public static Color FromHex(string hex)
        {
            string h = hex.Trim().TrimStart('#');
            if (h.Length == 3 || h.Length == 4)
            {
                string longer = "";
                foreach (char c in h)
                    longer += new string(c, 2);
                h = longer;
            }
            if (h.Length == 6)
                h = "FF" + h;
            if (h.Length != 8)
                return Default;
            int a = int.Parse(h.Substring(0, 2), NumberStyles.HexNumber);
            int r = int.Parse(h.Substring(2, 2), NumberStyles.HexNumber);
            int g = int.Parse(h.Substring(4, 2), NumberStyles.HexNumber);
            int b = int.Parse(h.Substring(6, 2), NumberStyles.HexNumber);
            return FromRgba(r, g, b, a);
        }

        public string ToHex()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", (int)(A * 255), (int)(R * 255), (int)(G * 255), (int)(B * 255));
        }

        public static Color Transparent { get { return FromRgba(255, 255, 255, 0); } }
        public static Color Black { get { return FromRgb(0, 0, 0); } }
        public static Color White { get { return FromRgb(255, 255, 255); } }
        public static Color Red { get { return FromRgb(255, 0, 0); } }
        public static Color Green { get { return FromRgb(0, 128, 0); } }
        public static Color Blue { get { return FromRgb(0, 0, 255); } }
        public static Color Gray { get { return FromRgb(128, 128, 128); } }
        public static Color LightGray { get { return FromRgb(211, 211, 211); } }
        public static Color SlateGray { get { return FromRgb(112, 128, 144); } }
        public static Color Orange { get { return FromRgb(255, 165, 0); } }
        public static Color Yellow { get { return FromRgb(255, 255, 0); } }

        /// <summary>
        /// This stub gives "Default" or the #AARRGGBB text, while Xamarin.Forms gives a bracketed
        /// list of A, R, G, B, hue, saturation and luminosity, so text built from a colour differs
        /// from the real library.
        /// </summary>
        public override string ToString()
        {
            return IsDefault ? "Default" : ToHex();
        }
    }

    public struct Thickness
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double HorizontalThickness { get { return Left + Right; } }
        public double VerticalThickness { get { return Top + Bottom; } }

        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {
        }

        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public static implicit operator Thickness(double uniformSize)
        {
            return new Thickness(uniformSize);
        }
    }

    public struct Size
    {
        public static readonly Size Zero = new Size(0, 0);

        public double Width { get; set; }
        public double Height { get; set; }

        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return "{Width=" + Width + " Height=" + Height + "}";
        }
    }

    public struct Rectangle
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }

        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public enum LayoutAlignment
    {
        Start,
        Center,
        End,
        Fill
    }

    public struct LayoutOptions
    {
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum GridUnitType
    {
        Absolute,
        Star,
        Auto
    }

    public struct GridLength
    {
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAbsolute { get { return GridUnitType == GridUnitType.Absolute; } }
        public bool IsStar { get { return GridUnitType == GridUnitType.Star; } }
        public bool IsAuto { get { return GridUnitType == GridUnitType.Auto; } }

        public GridLength(double value) : this(value, GridUnitType.Absolute)
        {
        }

        /// <summary>
        /// This stub takes any value and unit, while the Xamarin.Forms constructor throws
        /// ArgumentException when the value is NaN or the unit is not a defined GridUnitType.
        /// </summary>
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public static GridLength Auto { get { return new GridLength(1, GridUnitType.Auto); } }
        public static GridLength Star { get { return new GridLength(1, GridUnitType.Star); } }

        public static implicit operator GridLength(double absoluteValue)
        {
            return new GridLength(absoluteValue);
        }
    }

    public enum NamedSize
    {
        Default,
        Micro,
        Small,
        Medium,
        Large
    }

    [Flags]
    public enum FontAttributes
    {
        None = 0,
        Bold = 1,
        Italic = 2
    }

    public enum TextAlignment
    {
        Start,
        Center,
        End
    }

    public enum LineBreakMode
    {
        NoWrap,
        WordWrap,
        CharacterWrap,
        HeadTruncation,
        TailTruncation,
        MiddleTruncation
    }

    public enum StackOrientation
    {
        Vertical,
        Horizontal
    }

    public enum ScrollOrientation
    {
        Vertical,
        Horizontal,
        Both
    }

    public enum Aspect
    {
        AspectFit,
        AspectFill,
        Fill
    }

    public enum ReturnType
    {
        Default,
        Done,
        Go,
        Next,
        Search,
        Send
    }

    /// <summary>The kind of keyboard an entry asks for.</summary>
    public class Keyboard
    {
        private readonly string mName;

        private Keyboard(string name)
        {
            mName = name;
        }

        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Url { get; } = new Keyboard("Url");
        public static Keyboard Chat { get; } = new Keyboard("Chat");

        public override string ToString()
        {
            return mName;
        }
    }

}

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Skip = 1,
        Compile = 2
    }

    /// <summary>Marks whether the XAML is compiled; the stand-in always loads it at run time.</summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }
}

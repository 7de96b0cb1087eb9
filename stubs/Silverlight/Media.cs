// Stand-in for Silverlight's brushes and colours (System.Windows.Media), and their converter.
using System.ComponentModel;
using System.Globalization;

namespace System.Windows.Media
{
    [TypeConverter(typeof(TextConverter))]
    public abstract class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }
    }

    [TypeConverter(typeof(TextConverter))]
    public record struct Color(byte A, byte R, byte G, byte B);
}

namespace System.Windows
{
    using System.Windows.Media;

    // Reads "5 10 5 15" or "5" as a Thickness, a known colour name or "#AARRGGBB" as a Color or a Brush.
    public class TextConverter(Type type) : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = ((string)value).Trim();
            if (type == typeof(Thickness))
            {
                double[] l = text.Split([' ', ','], StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, culture)).ToArray();
                return l.Length == 1 ? new Thickness(l[0]) : new Thickness(l[0], l[1], l[2], l[3]);
            }
            Drawing.Color known = Drawing.Color.FromName(text);
            // A six-digit "#RRGGBB" gives alpha 0 here, unlike Silverlight, which reads it as
            // opaque.
            uint argb = text.StartsWith('#') ? Convert.ToUInt32(text[1..], 16)
                : known.IsKnownColor ? (uint)known.ToArgb() : throw new FormatException("Unknown colour: " + text);
            var color = new Color((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            return type == typeof(Color) ? color : new SolidColorBrush { Color = color };
        }
    }
}

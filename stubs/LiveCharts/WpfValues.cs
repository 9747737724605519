// Stand-in for the few WPF value types (System.Windows, .Media, .Controls) that the chart code sets
// on the LiveCharts stand-in: plain values, own code written from the program's calls. WPF itself
// is not rebuilt; the LiveCharts stand-in draws these values with GDI+.
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden
    }

    public enum HorizontalAlignment
    {
        Center
    }

    public enum VerticalAlignment
    {
        Top
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
        {
            Left = Top = Right = Bottom = uniformLength;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
    }
}

namespace System.Windows.Controls
{
    public class TextBlock : UIElement
    {
        public string Text { get; set; }
        public double FontSize { get; set; } = 12;
        public Thickness Padding { get; set; }
        public Media.Brush Background { get; set; }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public abstract class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    /// <summary>
    /// A gradient from the start to the end colour along the angle in degrees (90 runs downwards).
    /// </summary>
    public class LinearGradientBrush : Brush
    {
        public LinearGradientBrush(Color startColor, Color endColor, double angle)
        {
            StartColor = startColor;
            EndColor = endColor;
            Angle = angle;
        }

        public Color StartColor { get; }
        public Color EndColor { get; }
        public double Angle { get; }
    }

    public static class Brushes
    {
        public static SolidColorBrush Transparent => new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
    }
}

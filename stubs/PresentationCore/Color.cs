// Stand-in for the two types of WPF's PresentationCore that LEDBarController and LEDBarLibrary use,
// System.Windows.Media.Color and Colors, for Mono runs only: Mono has no PresentationCore. Members
// as the callers use them.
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
            return new Color { A = 255, R = r, G = g, B = b };
        }

        /// <summary>
        /// "#AARRGGBB", as WPF writes a colour.
        /// </summary>
        public override string ToString()
        {
            return "#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2");
        }
    }

    public static class Colors
    {
        public static Color Red
        {
            get { return Color.FromRgb(255, 0, 0); }
        }

        public static Color White
        {
            get { return Color.FromRgb(255, 255, 255); }
        }
    }
}

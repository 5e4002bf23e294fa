/*
 * Converts between colors and strings: #RRGGBB text in both directions, and plain hexadecimal text
 * to an int.
 */
using System;

namespace LEDBarController
{
    class HexStrHelper
    {
        public static string ToHex(System.Windows.Media.Color c)
        {
            // Each channel becomes two upper-case hex digits, so (255, 128, 0) gives #FF8000.
            string color = "#" +
                c.R.ToString("X2") +
                c.G.ToString("X2") +
                c.B.ToString("X2");
            return color;
        }

        public static bool ToColor(string hexStr, out System.Windows.Media.Color _color)
        {
            _color = System.Windows.Media.Colors.White;

            // Text without a leading # is rejected, and the out color stays white.
            if (hexStr.IndexOf("#") != 0)
            {
                return false;
            }

            System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(hexStr);
            // Only RGB is kept; alpha from the parsed color is dropped.
            _color = System.Windows.Media.Color.FromRgb(color.R, color.G, color.B);
            return true;
        }

        public static int ToInt(string hexStr)
        {
            int c_value = 0;
            try
            {
                // HexNumber allows no # or 0x prefix, so ff gives 255 while #ff fails and returns
                // 0.
                int.TryParse(hexStr, System.Globalization.NumberStyles.HexNumber, null, out c_value);
            }catch
            {

            }
            return c_value;

        }



    }
}

using System;
using System.Drawing;

namespace LEDBar
{
    internal static class ColorExtensions
    {
		/// <summary>
		/// Measure the distance between colours
		/// </summary>
		/// <param name="source">The source colour</param>
		/// <param name="target">The target colour</param>
		/// <returns>The distance between the colours</returns>
		public static double Distance(this System.Windows.Media.Color source, System.Windows.Media.Color target)
		{
			Color from = ToDrawingColour(source);
			Color to = ToDrawingColour(target);

			// Squared HSB distance with no root. Hue is in degrees (0–360) while saturation and
			// brightness are 0–1, so hue dominates: red to blue gives 120² = 14400, red to
			// (128,0,0) about 0.062. Hue difference wraps around the colour circle.
			double hueDelta = Math.Abs(from.GetHue() - to.GetHue());
			return Math.Pow(Math.Min(hueDelta, 360 - hueDelta), 2)
				+ Math.Pow(from.GetSaturation() - to.GetSaturation(), 2)
				+ Math.Pow(from.GetBrightness() - to.GetBrightness(), 2);
		}

		/// <summary>
		/// Converts a media colour into a drawing colour
		/// </summary>
		/// <param name="source">The source color</param>
		/// <returns>The translated colour</returns>
		public static Color ToDrawingColour(this System.Windows.Media.Color source)
		{
			// Alpha is dropped and the result is opaque, so Distance ignores transparency.
			return Color.FromArgb(source.R, source.G, source.B);
		}
	}
}

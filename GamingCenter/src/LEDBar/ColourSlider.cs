/*
 * A hue slider whose Value and SelectedColour dependency property follow each other. Moving the
 * thumb writes the pure colour of the new hue. Setting a colour from outside searches all 360
 * whole hues for the nearest one and moves the thumb there. The shared isUpdating flag stops each
 * side from echoing the change back, so an outside colour is kept as given rather than replaced by
 * its hue's pure colour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LEDBar
{
    /// <summary>
    /// A hue slider. Moving it (0..359) picks the fully saturated colour of that hue; setting
    /// SelectedColour keeps that exact colour and moves the thumb to the nearest hue.
    /// </summary>
    public class ColourSlider : Slider
    {
        /// <summary>
        /// Defaults to red, the colour at hue 0, which matches the thumb's starting value of 0.
        /// </summary>
        public static readonly DependencyProperty SelectedColourProperty =
            DependencyProperty.Register("SelectedColour", typeof(Color), typeof(ColourSlider),
                new FrameworkPropertyMetadata(Colors.Red, OnSelectedColourChanged));

        private bool isUpdating;

        public ColourSlider()
        {
            Minimum = 0;
            Maximum = 359;
        }

        public Color SelectedColour
        {
            get { return (Color)GetValue(SelectedColourProperty); }
            set { SetValue(SelectedColourProperty, value); }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            if (!isUpdating)
            {
                isUpdating = true;
                SelectedColour = FromHue(newValue);
                isUpdating = false;
            }
        }

        private static void OnSelectedColourChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColourSlider slider = (ColourSlider)d;
            if (slider.isUpdating)
            {
                return;
            }

            Color colour = (Color)e.NewValue;
            int nearestHue = 0;
            double nearestDistance = double.MaxValue;
            // A linear scan over every whole hue. Ties keep the lowest hue, because only a
            // strictly smaller distance replaces the best one found.
            for (int hue = 0; hue < 360; hue++)
            {
                double distance = colour.Distance(FromHue(hue));
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestHue = hue;
                }
            }

            slider.isUpdating = true;
            slider.Value = nearestHue;
            slider.isUpdating = false;
        }

        /// <summary>
        /// Full saturation and brightness: 0 is red, 120 green, 240 blue.
        /// </summary>
        private static Color FromHue(double hue)
        {
            // Worked example: hue 90 gives sector 1.5, rising = round(255 * 0.5) = 128 and falling
            // = 127, so case 1 returns (127, 255, 0).
            double sector = (hue % 360) / 60;
            byte rising = (byte)Math.Round(255 * (sector - Math.Floor(sector)));
            byte falling = (byte)(255 - rising);
            switch ((int)sector)
            {
                case 0: return Color.FromRgb(255, rising, 0);
                case 1: return Color.FromRgb(falling, 255, 0);
                case 2: return Color.FromRgb(0, 255, rising);
                case 3: return Color.FromRgb(0, falling, 255);
                case 4: return Color.FromRgb(rising, 0, 255);
                // Sector 5 (hues 300 to 359) runs from magenta back towards red. The hue % 360
                // above maps 360 onto 0.
                default: return Color.FromRgb(255, 0, falling);
            }
        }
    }
}

/*
 * Shape that draws a progress ring as an elliptical arc starting at the top and running clockwise,
 * its length following Value as a percentage. Value is clamped on every set and marked
 * AffectsRender, so each change rebuilds the geometry. The static constructor gives this type its
 * own stroke, fill and thickness defaults.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace GamingCenter.CtrlSystemMonitor.DefineControlUnit
{
    class CircleProgressbar : Shape
    {
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Default is 0; CoerceValue runs on every set.
        /// </summary>
        private static FrameworkPropertyMetadata valueMetadata = new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, null, CoerceValue);
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(CircleProgressbar), valueMetadata);

        static private object CoerceValue(DependencyObject depObj, object baseVal)
        {
            double val = (double)baseVal;
            // Capped just below 100 because at 100 the end point equals the start point, and an
            // arc between identical points draws nothing.
            val = Math.Min(val, 99.999);
            val = Math.Max(val, 0);
            return val;
        }

        static CircleProgressbar()
        {
            // Frozen so the one default brush is immutable and can be shared by every instance.
            Brush fillbrush = new SolidColorBrush(Color.FromArgb(255, 6, 176, 37));
            fillbrush.Freeze();
            StrokeProperty.OverrideMetadata(typeof(CircleProgressbar), new FrameworkPropertyMetadata(fillbrush));
            FillProperty.OverrideMetadata(typeof(CircleProgressbar), new FrameworkPropertyMetadata(Brushes.Transparent));
            StrokeThicknessProperty.OverrideMetadata(typeof(CircleProgressbar), new FrameworkPropertyMetadata(10.0));
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double start = 90;
                // Angles are in degrees, counterclockwise from the right, with 90 at the top;
                // Value 25 gives an end of 0 (the right side), and Value 75 gives -180 (the left
                // side).
                double end = (90-(Value / 100 * 360));
                // Removing the stroke thickness keeps the stroke, which is centred on the path,
                // inside the render size; Math.Max guards against a size smaller than the stroke.
                double w = Math.Max(0, (this.RenderSize.Width - this.StrokeThickness));
                double h = Math.Max(0, (this.RenderSize.Height-this.StrokeThickness));

                double s_x = (w / 2) * Math.Cos(start * Math.PI / 180.0);
                double s_y = (h / 2) * Math.Sin(start * Math.PI / 180.0);
                double e_x = (w / 2) * Math.Cos(end * Math.PI / 180.0);
                double e_y = (h / 2) * Math.Sin(end * Math.PI / 180.0);
                StreamGeometry g = new StreamGeometry();
                using (StreamGeometryContext gc = g.Open())
                {
                    // Screen y grows downward, so the sine term is subtracted from the centre to
                    // place 90 degrees at the top.
                    gc.BeginFigure(new Point(this.RenderSize.Width / 2 + s_x, this.RenderSize.Height / 2 - s_y), true, false);
                    // The large-arc flag is set once the sweep passes 180 degrees, that is for
                    // Value above 50; Value 75 gives a sweep of 270, the long way round.
                    gc.ArcTo(new Point(this.RenderSize.Width / 2 + e_x, this.RenderSize.Height / 2 - e_y), new Size(w / 2, h / 2), 0, start-end > 180, SweepDirection.Clockwise, true, false);
                }
                return g;
            }
        }

    }
}

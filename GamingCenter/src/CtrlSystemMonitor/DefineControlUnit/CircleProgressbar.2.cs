/*
 * Draws a ring-shaped progress arc whose swept angle follows a clamped percentage. The Value
 * dependency property is coerced into the range 0 to 99.999 and marked AffectsRender, so each
 * change re-runs DefiningGeometry. That geometry starts at the top of an ellipse inset by the
 * stroke thickness and sweeps clockwise by Value percent of a full turn. Stroke, fill and
 * thickness defaults are overridden for this type only, giving a green 10-unit ring with a
 * transparent middle.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GamingCenter.CtrlSystemMonitor.DefineControlUnit
{
    internal class CircleProgressbar : Shape
    {
        /// <summary>
        /// AffectsRender makes a Value change redraw the shape, and the coerce callback clamps
        /// every value before it is stored.
        /// </summary>
        private static FrameworkPropertyMetadata valueMetadata = new FrameworkPropertyMetadata(
            0.0,
            FrameworkPropertyMetadataOptions.AffectsRender,
            null,
            new CoerceValueCallback(CoerceValue));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(CircleProgressbar),
            valueMetadata);

        /// <summary>
        /// Overrides the inherited Shape defaults for this type only, so a control that sets no
        /// brushes still shows a visible ring.
        /// </summary>
        static CircleProgressbar()
        {
            Brush strokeBrush = new SolidColorBrush(Color.FromArgb(255, 6, 176, 37));
            // Frozen so the single shared default brush can be used by every instance and from any
            // thread.
            strokeBrush.Freeze();
            StrokeProperty.OverrideMetadata(typeof(CircleProgressbar), new FrameworkPropertyMetadata(strokeBrush));
            FillProperty.OverrideMetadata(typeof(CircleProgressbar), new FrameworkPropertyMetadata(Brushes.Transparent));
            StrokeThicknessProperty.OverrideMetadata(typeof(CircleProgressbar), new FrameworkPropertyMetadata(10.0));
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static object CoerceValue(DependencyObject depObj, object baseValue)
        {
            double value = (double)baseValue;
            // The upper clamp stays just under 100 because at exactly 100 the end point would
            // equal the start point and the arc would vanish instead of closing the ring.
            value = Math.Min(value, 99.999);
            value = Math.Max(value, 0.0);
            return value;
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double startAngle = 90.0;
                // Angles are in degrees with 90 at the top. Value 25 gives endAngle 0, the
                // right-hand point; Value 75 gives -180, the left-hand point, reached the long way
                // round.
                double endAngle = 90.0 - Value / 100.0 * 360.0;

                // Shrinks the ellipse by one stroke thickness because the stroke is centred on the
                // path, so half of it on each side stays inside RenderSize.
                double maxWidth = Math.Max(0.0, RenderSize.Width - StrokeThickness);
                double maxHeight = Math.Max(0.0, RenderSize.Height - StrokeThickness);

                double startX = maxWidth / 2.0 * Math.Cos(startAngle * Math.PI / 180.0);
                // Y is taken with a positive-up sign here and subtracted from the centre below,
                // because screen Y grows downward.
                double startY = maxHeight / 2.0 * Math.Sin(startAngle * Math.PI / 180.0);

                double endX = maxWidth / 2.0 * Math.Cos(endAngle * Math.PI / 180.0);
                double endY = maxHeight / 2.0 * Math.Sin(endAngle * Math.PI / 180.0);

                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    // Filled but not closed, so no chord is drawn back to the starting point.
                    context.BeginFigure(
                        new Point(RenderSize.Width / 2.0 + startX, RenderSize.Height / 2.0 - startY),
                        true,
                        false);
                    context.ArcTo(
                        new Point(RenderSize.Width / 2.0 + endX, RenderSize.Height / 2.0 - endY),
                        new Size(maxWidth / 2.0, maxHeight / 2.0),
                        0.0,
                        startAngle - endAngle > 180.0,
                        SweepDirection.Clockwise,
                        true,
                        false);
                }
                return geometry;
            }
        }
    }
}

/*
 * Turns a position into a color by sampling a horizontal gradient bitmap. Each mode loads its own
 * bitmap resource, and callers ask either for a pixel column directly or for an offset scaled over
 * a length. Sampling reads the middle row, clamps columns past the right edge to the last one and
 * drops alpha. GetColor returns false and leaves red in the out color when no bitmap is loaded or
 * a scaled offset is out of range. Close disposes the bitmap, so it must come after the last
 * GetColor.
 */
using System.Drawing;
using System.Windows.Media;


namespace LEDBarController
{
    public class Colormap
    {
        public enum Mode
        {
            Audio,
            GradientColor,
            CPUTemp
        }

        public Mode CurMode
        {
            get;
            private set;
        }

        private Bitmap CurrentColormap;


        /// <summary>
        /// Width in pixels, or 0 without a bitmap; the gradient effect uses it as the upper bound
        /// of its column range.
        /// </summary>
        public int Size
        {
            get
            {
                if(CurrentColormap != null)
                { 
                    return CurrentColormap.Width;

                }
                else
                { 
                    return 0;
                }
            }
        }

        public Colormap(Mode mode)
        {
            CurMode = mode;

            Init(mode);
        }


        /// <summary>
        /// The column goes straight to sampling; with a bitmap loaded this returns true, since any
        /// int width passes the check.
        /// </summary>
        public bool GetColor(int x_pos, out System.Windows.Media.Color color)
        {
            color = System.Windows.Media.Colors.Red;
            Bitmap colormap = CurrentColormap;
            if (colormap == null)
            {
                return false;
            }

            double colormap_width = colormap.Width;
            if (colormap_width != double.NegativeInfinity)
            {
                color = GetColor(colormap, x_pos);
                return true;
            }
            return false;
        }


        public bool GetColor(double scale_offset, double scale_Length, out System.Windows.Media.Color color)
        {
            color = System.Windows.Media.Colors.Red;
            // Accepts offsets in [0, length); e.g. 100 on a length of 100 returns false.
            if ((scale_offset < 0) || (scale_offset >= scale_Length))
            {
                return false;
            }

            Bitmap colormap = CurrentColormap;
            if (colormap == null)
            {
                return false;
            }

            double colormap_width = colormap.Width;
            if (colormap_width != double.NegativeInfinity)
            {

                // Scales proportionally and truncates: offset 37 of 100 on a 256-pixel map gives
                // 94.72, so column 94.
                int xPos = (int)(scale_offset / scale_Length * colormap_width);
                color = GetColor(colormap, xPos);
                return true;
            }
            return false;

        }
        public void Close()
        {
            if(CurrentColormap != null)
            {
                CurrentColormap.Dispose();
            }
       
        }

        /// <summary>
        /// An unlisted mode loads no bitmap, which makes Size 0 and every GetColor return false.
        /// </summary>
        private void Init(Mode mode)
        {
            switch (mode)
            {
                case Mode.Audio:
                    {
                        // Constructing a new Bitmap from the resource gives this instance its own
                        // image to dispose in Close.
                        CurrentColormap = new Bitmap(Properties.Resources.led__1)
                            ;
                        break;
                    }
                case Mode.GradientColor:
                    {
                        CurrentColormap = new Bitmap(Properties.Resources.gradientColor);
                        break;
                    }
                case Mode.CPUTemp:
                    {
                        CurrentColormap = new Bitmap(Properties.Resources.gree);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }


        private System.Windows.Media.Color GetColor(Bitmap bitmap, int x_pos)
        {
            // Clamps only the right edge: column 256 on a 256-wide map becomes 255.
            if (x_pos >= bitmap.Width)
            {
                x_pos = bitmap.Width - 1;
            }
            // Samples the vertical middle row, treating the image as a one-dimensional gradient.
            var c = bitmap.GetPixel(x_pos, (int)bitmap.Height / 2);

            return System.Windows.Media.Color.FromRgb(c.R, c.G, c.B);
        }
    }
}

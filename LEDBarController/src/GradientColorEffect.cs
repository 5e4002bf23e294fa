/*
 * Sweeps the LED bar back and forth across the gradient colormap. A 100 ms timer moves the column
 * one pixel per tick from 0 up to the map width and back down, sending each sampled color. Start
 * removes any attached handler, rewinds to column 0 going up and restarts the timer; Stop halts
 * it; Close releases the bitmap.
 */
using LEDBarLibrary;
using System;

namespace LEDBarController
{
    class GradientColorEffect
    {
        private const int STEP_INTERVAL = 100;

        private enum Mode
        {
            Increase,
            Decrease
        }

        /// <summary>
        /// Current column, kept in [0, Size]; with no bitmap Size is 0, the offset stays 0 and
        /// nothing is sent.
        /// </summary>
        private int ColormapOffset = 0;
        private Mode CurMode = Mode.Increase;

        System.Windows.Forms.Timer UpdateColorTimer = new System.Windows.Forms.Timer();
        Colormap colorMap = new Colormap(Colormap.Mode.GradientColor);


        public GradientColorEffect()
        {
            Initialize();
        }

        public void Start()
        {
            StopTimer();
            Reset();
            StartTimer();

        }

        public void Stop()
        {
            StopTimer();
        }

        public void Close()
        {
            colorMap.Close();
        }


        private void Initialize()
        {
            Reset();
        }




        private void StartTimer()
        {
            UpdateColorTimer.Interval = STEP_INTERVAL;
            UpdateColorTimer.Tick += new System.EventHandler(dt_Tick);
            UpdateColorTimer.Start();

        }

        private void StopTimer()
        {
            UpdateColorTimer.Tick -= new System.EventHandler(dt_Tick);
            UpdateColorTimer.Stop();
        }


        private void dt_Tick(object sender, EventArgs e)
        {
            if (CurMode == Mode.Increase)
            {
                Increase();
            }
            else
            {
                Decrease();
            }

            var color = System.Windows.Media.Color.FromRgb(0, 0, 0);

            // At offset Size the sampler clamps to the last column, so the far end is shown for
            // one tick.
            if (colorMap.GetColor(ColormapOffset, out color))
            {
                LEDUtil.SetColor(color.R, color.G, color.B);
            }

            // Direction is chosen after the color is sent: for a 200-pixel map the sweep climbs
            // for 200 ticks (20 s), then descends for 200.
            if (ColormapOffset >= colorMap.Size)
            {
                CurMode = Mode.Decrease;
            }
            else if (ColormapOffset == 0)
            {
                CurMode = Mode.Increase;
            }
        }

        private void Increase()
        {
            ColormapOffset++;
            // Clamping to Size, one past the last column, lets the turn-around test in dt_Tick
            // match exactly.
            if (ColormapOffset >= colorMap.Size)
            {
                ColormapOffset = colorMap.Size;
            }
        }

        private void Decrease()
        {
            ColormapOffset--;
            if (ColormapOffset <= 0)
            {
                ColormapOffset = 0;
            }
        }

    
        private void Reset()
        {
            ColormapOffset = 0;
            CurMode = Mode.Increase;
        }
    }
}

/*
 * Makes the LED bar pulse in red. A 100 ms timer steps the red channel up for 30 ticks and then
 * down for 30 ticks, so one breath takes six seconds. Start removes any attached handler, resets
 * the tick counter, red level and direction, then restarts the timer; Stop just halts it. Green
 * and blue are always sent as zero.
 */
using LEDBarLibrary;
using System;


namespace LEDBarController
{
    class BreathEffect
    {
        private const int MAX_LED_RED_VALUE = 255;
        private const int MAX_BREATH_CYCLE_COUNT = 30;
        private const int STEP_INTERVAL = 100;

        private enum Mode
        {
            Increase,
            Decrease
        }

        private int Count = 0;
        private int CurLEDRedValue = 0;
        private Mode CurMode = Mode.Increase;

        System.Windows.Forms.Timer UpdateColorTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// ceil(255 / 30.0) = ceil(8.5) = 9, so the 29th step up reaches 261 and clamps to 255, and
        /// the 30th tick holds it there.
        /// </summary>
        int StepValue = (int) Math.Ceiling(MAX_LED_RED_VALUE / (MAX_BREATH_CYCLE_COUNT * 1.0));

        public BreathEffect()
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
                CurLEDRedValue = Increase(CurLEDRedValue);
            }
            else
            {
                CurLEDRedValue = Decrease(CurLEDRedValue);
            }


            LEDUtil.SetColor((short)CurLEDRedValue, 0, 0);

            Count++;
            // Direction flips every 30 ticks whether or not the clamp was reached, which gives a
            // one-tick plateau at 255 and at 0.
            if (Count == MAX_BREATH_CYCLE_COUNT)
            {
                Count = 0;
                CurMode = (CurMode == Mode.Increase ? Mode.Decrease : Mode.Increase);
            }
        }

        private int Increase(int value)
        {
            value += StepValue;
            if (value >= MAX_LED_RED_VALUE)
            {
                value = MAX_LED_RED_VALUE;
            }

            return value;
        }

        private int Decrease(int value)
        {
            value -= StepValue;
            if (value <= 0)
            {
                value = 0;
            }

            return value;
        }





        private void Reset()
        {
            Count = 0;
            CurLEDRedValue = 0;
            CurMode = Mode.Increase;
        }
    }
}

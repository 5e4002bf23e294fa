/*
 * Drives the LED bar from system audio. A 100 ms Windows Forms timer polls the loudest active
 * playback device, maps its peak through the audio colormap and sends that color to the bar. Start
 * removes any attached handler, resets the idle counter, state and last sent value, then restarts
 * the timer; Stop only halts ticking. Silence counts up an idle counter, and once it reaches its
 * cap the monitor turns Idle and sends black a single time, so a silent system stops writing to
 * the bar. Close releases the colormap bitmap.
 */
using CoreAudioApi;
using LEDBarLibrary;
using System;

namespace LEDBarController
{
    class AudioMonitor
    {
        enum State
        {
            Init,
            Idle,
            Running
        }

        /// <summary>
        /// Idle cap in ticks; at the 100 ms interval, 150 silent ticks are 15 seconds.
        /// </summary>
        private const int MAX_IDLE_COUNT = 150;
    
        /// <summary>
        /// Starts at the cap, so silence right after Start is treated as idle at once.
        /// </summary>
        private int CurIdleCount = MAX_IDLE_COUNT;
        private State CurState = State.Init;
        System.Windows.Forms.Timer UpdateColorTimer = new System.Windows.Forms.Timer();
        Colormap colorMap = new Colormap(Colormap.Mode.Audio);

        /// <summary>
        /// -1 never equals a clamped peak, so the first value after a reset is always sent.
        /// </summary>
        private double LastPeakValue = -1;

        public AudioMonitor()
        {
            Initialize();
        }

        public void Start()
        {
            // Stopping first removes any handler already attached, so repeated Start calls never
            // stack a second dt_Tick on the timer.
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
            UpdateColorTimer.Interval = 100;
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
            OnAudioDetecting();
        }



        private void Reset()
        {
            CurIdleCount = MAX_IDLE_COUNT;
            CurState = State.Init;
            LastPeakValue = -1;
        }

   

        private bool OnAudioDetecting()
        {
            int peakValue = AudioUtil.GetPeakValue();

            // A negative peak means no active playback device; it is treated as silence and marked
            // as not running.
            bool isRunning = (peakValue < 0) ? false : true;
            peakValue = (peakValue < 0 ? 0 : peakValue);
            if (peakValue == 0)
            {
                CurIdleCount++;
                // Below the cap the monitor stays Running and ApplyLEDColor(0) sends black; at the
                // cap it turns Idle.
                if (CurIdleCount >= MAX_IDLE_COUNT)
                {
                    CurIdleCount = MAX_IDLE_COUNT;
                    isRunning = false;
                }
            }
            else
            {
                CurIdleCount = 0;
            }

            if (isRunning)
            {
                CurState = State.Running;
                ApplyLEDColor(peakValue);
            }else
            {
                // Black is sent only on the transition into Idle, not on every silent tick.
                if(CurState != State.Idle)
                {
                    CurState = State.Idle;
                    ApplyLEDColor(peakValue);
                }
            }
     

            return isRunning;
        }

        private void ApplyLEDColor(int newValue)
        {
            // Skips sending when the value has not changed since the last call.
            if (this.LastPeakValue == newValue)
            {
                return;
            }

            this.LastPeakValue = newValue;


            System.Windows.Media.Color c;
            // Maps the peak over a 0-100 scale, e.g. 50 on a 256-pixel map reads column 128; a
            // peak of 100 lies outside the range, so GetColor returns false and nothing is sent.
            if (colorMap.GetColor(newValue, 100, out c))
            {
                if (newValue == 0)
                {
                    c = System.Windows.Media.Color.FromRgb(0, 0, 0);
                }

                LEDUtil.SetColor(c.R, c.G, c.B);
            }
        }

 
    }
}

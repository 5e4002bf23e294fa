/*
 * Colors the LED bar by CPU temperature taken from another program. While in Init, each 500 ms
 * tick posts a temperature-on command to that program's window and sets the bar black. The tick
 * after a successful post moves to Running and slows the timer to 5 s, and from then on every tick
 * reads the temperature and sends the matching colormap column. Stop halts the timer, returns to
 * Init and posts the off command, so the next Start begins with the handshake again.
 */
using LEDBarLibrary;
using System;

namespace LEDBarController
{
    class CPUTemp
    {
        enum State
        {
            Init,
            Preparing,
            Running
        }

        private const int INIT_INTERVAL = 500;
        private const int UPDATE_INTERVAL = 5000;
    

        private int ColormapOffset;
        private State CurState;

        System.Windows.Forms.Timer UpdateColorTimer = new System.Windows.Forms.Timer();
        Colormap colorMap = new Colormap(Colormap.Mode.CPUTemp);

        public CPUTemp()
        {

        }

        public void Start()
        {
            StopTimer();
            StartTimer();
        }

        public void Stop()
        {
            StopTimer();

            CurState = State.Init;
            CPUTempHelper.SendCommand(CPUTempHelper.CMDType.CMD_READ_CPU_TEMPERATURE_OFF);
        }

        public void Close()
        {
            colorMap.Close();
        }


        private void StartTimer()
        {
            UpdateColorTimer.Interval = INIT_INTERVAL;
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
            if(CurState == State.Init)
            {
                // If the window is not found, the state stays Init and the post is retried on the
                // next 500 ms tick.
                if (CPUTempHelper.SendCommand(CPUTempHelper.CMDType.CMD_READ_CPU_TEMPERATURE_ON))
                {
                    CurState = State.Preparing;

                    System.Threading.Thread.Sleep(200);
                }


                var c = System.Windows.Media.Color.FromRgb(0, 0, 0);

                // The bar goes black whether or not the post succeeded, provided a colormap is
                // loaded.
                if(colorMap.GetColor(0, out c))
                {
                    LEDUtil.SetColor(0, 0, 0);
                }
                return;
            }else if(CurState == State.Preparing)
            {
                CurState = State.Running;
                UpdateColorTimer.Interval = UPDATE_INTERVAL;
            }

            try
            {
                // A missing or unreadable registry value comes back as an empty string, which
                // Convert.ToInt32 rejects with FormatException; the tick then leaves the color
                // unchanged.
                ColormapOffset = this.ReadTemp();
            }
            catch (FormatException)
            {
                return;
            }
            var color = System.Windows.Media.Color.FromRgb(0, 0, 0);

            // The temperature is used directly as a pixel column, so 65 reads column 65; values
            // past the map width are clamped to the last column.
            if (colorMap.GetColor(ColormapOffset, out color))
            {
                LEDUtil.SetColor(color.R, color.G, color.B);
            }
        }

        private int ReadTemp()
        {
            int temp = 0;
            temp = CPUTempHelper.ReadCpuTemp();
            // Caps readings at 100.
            if (temp > 100)
            {
                temp = 100;
            }

            return temp;
        }
    }
}

/*
 * Runs Update on a background thread that sleeps the interval before each round. Start and Pause
 * only flip a flag the loop checks, so a paused updater still wakes every interval without calling
 * Update. Close only clears the running flag, and the loop notices it after its current sleep.
 */
using System;
using System.Threading;

namespace GamingCenter
{
    /// <summary>
    /// Calls Update on a background thread once per interval while started. Init starts the
    /// thread paused; a failing Update only skips that round.
    /// </summary>
    abstract class PollingUpdater
    {
        private readonly int interval;
        private Thread trdUpdate = null;
        /// <summary>
        /// Both flags are volatile, so writes made by Start, Pause, Init and Close on the calling
        /// thread are seen by the loop without locking.
        /// </summary>
        private volatile bool IsTrdRunning = false;
        private volatile bool IsPaused = true;

        protected PollingUpdater(int interval)
        {
            this.interval = interval;
        }

        public virtual void Init()
        {
            Close();
            IsTrdRunning = true;
            trdUpdate = new Thread(TrdUpdateFunc);
            trdUpdate.IsBackground = true;
            trdUpdate.Start();
        }

        public void Start()
        {
            IsPaused = false;
        }

        public void Pause()
        {
            IsPaused = true;
        }

        public virtual void Close()
        {
            IsTrdRunning = false;
            trdUpdate = null;
        }

        protected abstract void Update();

        private void TrdUpdateFunc()
        {
            while (IsTrdRunning)
            {
                Thread.Sleep(interval);
                // The flag is checked again after the sleep, so a Pause or Close made during it
                // skips that round's Update.
                if (IsPaused || !IsTrdRunning)
                {
                    continue;
                }

                try
                {
                    Update();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}

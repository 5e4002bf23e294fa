/*
 * Polls on a background thread every 10 s to see whether the system default audio device differs
 * from the one the assigned Volume uses, raising OnDeviceChanged when it does. Call SetDevice and
 * Init to start polling, then Start. CurState begins as Idle, so nothing is checked until Start,
 * and Pause suspends checks without stopping the thread. Close drops all subscribers and ends the
 * thread.
 */
using System;
using WMIHookFnLib;
using System.Threading;

namespace GamingCenter
{
    class DeviceMonitor
    {
        public delegate void dlg_devChanged();

        /// <summary>
        /// Raised on the monitor thread, not the UI thread, and again on each poll for as long as
        /// the IDs still differ.
        /// </summary>
        public event dlg_devChanged OnDeviceChanged;

        private Volume mVol = null;
        Thread trdMonitor = null;
        private bool IsTrdRunning = true;

        enum State
        {
            Idle,
            Normal
        };

        private State CurState;
        
        public DeviceMonitor()
        {

        }

        public void SetDevice(Volume vol)
        {
            mVol = vol;
        }

        public void Init()
        {
            // Stops any earlier thread first so repeated Init calls leave one poller.
            CloseTrdUpdate();
            StartUpdateThread();
        }

        public void Start()
        {
            ChangeState(State.Normal);
        }

        public void Pause()
        {
            ChangeState(State.Idle);
        }        

        public void Close()
        {
            OnDeviceChanged = null;
            CloseTrdUpdate();
        }

        private void ChangeState(State state)
        {
            if (state == CurState)
                return;
            CurState = state;
        }

        private bool IsPaused()
        {
            if (State.Idle == CurState)
                return true;
            return false;
        }

        private void NotifyDefaultDeviceChanged()
        {
            if (OnDeviceChanged != null)
                OnDeviceChanged();
        }

        private void TrdMonitorFunc()
        {
            while (IsTrdRunning)
            {
                // The sleep comes before the checks, so the first comparison happens 10 s after
                // Init.
                Thread.Sleep(10000);
                if (IsPaused())
                    continue;
                if (mVol == null)
                    continue;
                try
                {
                    string newId = mVol.GetDefaultDeviceID();

                    // An empty default ID is treated as no device and never triggers a
                    // notification.
                    if (newId != string.Empty
                        && newId != mVol.GetDeviceID())
                    {
                        NotifyDefaultDeviceChanged();
                    }
                }
                catch
                {
                    // Errors from Volume are swallowed, and the next attempt comes after another
                    // 10 s sleep.
                    continue;
                }

            }
        }

        private void StartUpdateThread()
        {
            IsTrdRunning = true;
            trdMonitor = new Thread(TrdMonitorFunc);
            trdMonitor.IsBackground = true;
            trdMonitor.Start();
        }

        private void CloseTrdUpdate()
        {
            IsTrdRunning = false;
            if (trdMonitor != null)
            {
                if (trdMonitor.IsAlive)
                {
                    try
                    {
                        // Abort is used because the loop may sit in its 10 s sleep, and clearing
                        // IsTrdRunning alone would leave it running until then.
                        trdMonitor.Abort();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        trdMonitor = null;
                    }
                }
            }
        }
    }
}

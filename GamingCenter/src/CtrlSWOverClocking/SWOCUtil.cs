/*
 * Carries out the overclocking switch for the control: it passes the request to CtrlHelper, then
 * polls the stored state on a background thread until it matches or time runs out. The state is
 * read as a string through RegistryUtil, and a missing, empty or unparsable value counts as off.
 * It also keeps the button-enabled flag for its owner.
 */
using System;
using System.Threading;
using GamingCenter.Helper;

namespace GamingCenter.CtrlSWOverClocking
{
    class SWOCUtil
    {
        private bool Runable = true;
        public bool ButtonEnabled = true;

        public void SetButtonDisable()
        {
           
            ButtonEnabled = false;
        }

        public void SetButtonEnable()
        {
           
            ButtonEnabled = true;
        }

        public bool GetButtonStatus()
        {
            return ButtonEnabled;
        }

        /// <summary>
        /// Sends the request, then waits in the background until the stored state reports the
        /// requested value, for at most 5 seconds, and calls responded either way.
        /// </summary>
        public void ApplyOCSetting(bool ocEnable, Action responded)
        {
            CtrlHelper.ApplyOCSetting(ocEnable);

            CheckResponseThread = new Thread(() =>
            {
                // Checks before each sleep and stops as soon as the state matches, so there are at
                // most 10 waits of 500 ms, about 5 seconds; if it already matches, responded runs
                // at once.
                for (int i = 0; i < 10 && Runable && GetOCStatus() != ocEnable; i++)
                {
                    Thread.Sleep(500);
                }
                responded();
            });
            // A background thread, so a pending wait does not keep the process alive at exit.
            CheckResponseThread.IsBackground = true;
            CheckResponseThread.Start();
        }

        public bool GetOCStatus()
        {
            String StringValue = String.Empty;
            Boolean BoolValue = false;
            try
            {
                RegistryUtil.TryGetMachineKeyValue(RegistryUtil.WMIHookSubKeyName, RegistryUtil.OverClockingKeyValue, out StringValue);
                if (!String.IsNullOrEmpty(StringValue))
                {
                    // Convert.ToBoolean accepts only "True" or "False" in any letter case; any
                    // other text throws and the catch leaves false.
                    BoolValue = Convert.ToBoolean(StringValue);
                }
            }
            catch
            {
            }
            return BoolValue;
        }

        private Thread CheckResponseThread;
    }
}

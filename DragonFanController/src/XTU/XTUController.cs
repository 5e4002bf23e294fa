/*
 * Wraps one shared overclocking library instance for reading CPU support, applying tuning values
 * and reading monitors. XTUInit must run first: it creates and initializes the library, and if
 * that throws it clears the support flag so that the calls checking that flag return false or do
 * nothing from then on. GetTuningControl fills the cached control list that the Find...Id methods
 * scan by exact display name, and an id found there is what Tune expects. GetMonitorList caches
 * the available monitors in the same way, and Monitor reads a single value by id.
 */
using Intel.Overclocking.SDK;
using Intel.Overclocking.SDK.Monitoring;
using Intel.Overclocking.SDK.Tuning;
using System.Collections.Generic;

namespace DragonFanController.XTU
{
    public class XTUController
    {
        /// <summary>
        /// Fixed monitor id that GetCPUFrequercy passes to Monitor.
        /// </summary>
        private const int CPUFrequencyID = 5;
        public static IIntelOverclockingLibrary theOCLib;
        /// <summary>
        /// Starts empty, so every Find...Id method returns false until GetTuningControl succeeds; a
        /// failed fetch leaves the previous list in place.
        /// </summary>
        private static List<ClientTuningControl> tuningControlList = new List<ClientTuningControl>();
        public static List<ClientMonitor> monitorList = new List<ClientMonitor>();
        /// <summary>
        /// Starts true, and only XTUInit ever sets it to false, with nothing setting it back.
        /// Before XTUInit runs, the null check on theOCLib is what blocks the calls.
        /// </summary>
        private static bool isSupportXTU = true;

        public static bool XTUInit()
        {
            try
            {
                theOCLib = new IntelOverclockingLibrary();
                theOCLib.Initialize();
                return true;
            }
            catch
            {
                // A failed initialization stays recorded for the rest of the process, even if
                // XTUInit is called again and succeeds.
                isSupportXTU = false;
                return false;
            }
        }

        public static bool CheckOverClockingSuppot()
        {
            if (!isSupportXTU || theOCLib == null)
                return false;

            try
            {
                // Both the unlocked check and the overclock-supported check must pass. Any
                // exception from either check is reported as unsupported.
                if(!theOCLib.SystemInfoLib.Processor.IsSystemUnlocked())
                {
                    return false;
                }
                if(!theOCLib.SystemInfoLib.Processor.IsOverclockSupported())
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void GetTuningControl()
        {
            if(isSupportXTU && theOCLib != null)
            {
                try
                {
                    tuningControlList = theOCLib.TuningLib.GetAvailableControls();
                }
                catch
                {

                }
            }
        }

        public static bool FindProcessorCoreRatioId(out uint id)
        {
            id = 0;
            // Linear scan with an exact, case-sensitive name match, and the first match wins. When
            // the result is false, id stays 0 and should not be passed to Tune.
            foreach (var iter in tuningControlList)
            {
                if(iter.Name == "Processor Core Ratio")
                {
                    id = iter.Id;
                    return true;
                }
            }
            return false;
        }

        public static bool FindTurboBoostShortPowerMaxEnableId(out uint id)
        {
            id = 0;
            foreach (var iter in tuningControlList)
            {
                if (iter.Name == "Turbo Boost Short Power Max Enable")
                {
                    id = iter.Id;
                    return true;
                }
            }
            return false;
        }

        public static bool FindTurboBoostPowerMaxId(out uint id)
        {
            id = 0;
            foreach (var iter in tuningControlList)
            {
                if (iter.Name == "Turbo Boost Power Max")
                {
                    id = iter.Id;
                    return true;
                }
            }
            return false;
        }

        public static bool FindProcessorCoreIccMaxId(out uint id)
        {
            id = 0;
            foreach (var iter in tuningControlList)
            {
                if (iter.Name == "Processor Core IccMax")
                {
                    id = iter.Id;
                    return true;
                }
            }
            return false;
        }

        public static bool FindCoreVoltageOffsetId(out uint id)
        {
            id = 0;
            foreach (var iter in tuningControlList)
            {
                if (iter.Name == "Core Voltage Offset")
                {
                    id = iter.Id;
                    return true;
                }
            }
            return false;
        }

        public static bool FindTurboBoostShortPowerMaxId(out uint id)
        {
            id = 0;
            foreach (var iter in tuningControlList)
            {
                if (iter.Name == "Turbo Boost Short Power Max")
                {
                    id = iter.Id;
                    return true;
                }
            }
            return false;
        }

        public static bool Tune(uint id, decimal value)
        {
            if (!isSupportXTU || theOCLib == null)
                return false;

            try
            {
                // The SDK reports the outcome through isSuccess. An exception also yields false,
                // so the caller cannot tell a rejected value from an SDK error.
                theOCLib.TuningLib.Tune(id, value, out bool isSuccess);
                return isSuccess;
            }
            catch
            {

                return false;
            }
        }

        //mornitoring
        public static void GetMonitorList()
        {
            if (isSupportXTU && theOCLib != null)
            {
                try
                {
                    // On an exception the previously cached monitor list is kept.
                    monitorList = theOCLib.MonitoringLib.GetAvailableMonitors();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Returns the monitor value when it is ready, -1 when the SDK throws, and 0 when the
        /// library is unavailable or the monitor is not ready yet.
        /// </summary>
        public static decimal Monitor(uint id)
        {
            if (isSupportXTU && theOCLib != null)
            {
                try
                {
                    if(theOCLib.MonitoringLib.MonitorIsReady(id))
                        return theOCLib.MonitoringLib.GetValue(id);
                       
                }
                catch
                {
                    return -1;
                }
            }
            return 0;
        }

        public static bool GetOCSDKVersion()
        {
            if (theOCLib != null)
            {
                // Unlike the other calls, this one ignores the support flag and has no try block,
                // so an exception from the service query reaches the caller. A null or empty
                // version string gives false.
                if (string.IsNullOrEmpty(theOCLib.SystemInfoLib.ServiceInfo.GetOverclockingServiceVersion()))
                    return false;
                return true;
            }
            else
                return false;
        }

        public static decimal GetCPUFrequercy()
        {
            // Results follow Monitor's rules, so 0 or -1 can come back instead of a frequency.
            return Monitor(CPUFrequencyID);
        }
    }
}

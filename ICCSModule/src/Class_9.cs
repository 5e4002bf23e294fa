/*
 * Wraps the ICCProxyLib clock proxy for clock domain 1 (named the CPU clock). It can read that
 * clock's current and default boot frequency, set its current frequency from text, and reset the
 * boot settings of all clocks. The getters return 0 when the library status is not OK. The set and
 * reset methods return true only on an OK status.
 */
using System;
using ICCProxyLib;

namespace ICCS_Module
{
    public class Class_9
    {
        /// <summary>
        /// Clock identifier passed to each get and set call; the reset call takes none.
        /// </summary>
        private const byte ICC_CLOCK_CPULD = 1;

        IccProxyClockManipulationsClass _IccProxyClockManipulationsClass = new IccProxyClockManipulationsClass();
        /// <summary>
        /// Holds the status of the latest get or set call; the reset method keeps its status in a
        /// local instead.
        /// </summary>
        private _ICC_LIB_STATUS ICC_LIB_STATUS;

        // CPU frequency get
        public UInt32 GetCpuFrequency()
        {
            // Stays 0 on a non-OK status, so callers cannot tell a failure from a reported
            // frequency of 0.
            UInt32 myFrequency = 0;
            _ICC_CLOCK_SETTINGS CurrentClockSettings;
            ICC_LIB_STATUS=_IccProxyClockManipulationsClass.IccLibGetCurrentClockSettings(ICC_CLOCK_CPULD, out CurrentClockSettings);
            if (ICC_LIB_STATUS == _ICC_LIB_STATUS.ICC_LIB_STATUS_OK)
            {
                myFrequency = CurrentClockSettings.Frequency;
            }
            return myFrequency;
        }

        // CPU frequency set
        public Boolean SetCpuFrequency(string String_Frequency)
        {
            // Null or empty text returns false without calling the library or changing the status
            // field.
            if (String_Frequency != null && String_Frequency != "")
            {
                // Text that is not a whole non-negative number, or exceeds UInt32.MaxValue, is
                // refused like zero before the library call, so it returns false.
                UInt32 myFrequency;
                if (UInt32.TryParse(String_Frequency, out myFrequency) && myFrequency > 0)
                {
                    // Only Frequency is set; every other field of the new settings keeps its
                    // default value.
                    _ICC_CLOCK_SETTINGS myNewClockSettings = new _ICC_CLOCK_SETTINGS();
                    myNewClockSettings.Frequency = myFrequency;
                    ICC_LIB_STATUS = _IccProxyClockManipulationsClass.IccLibSetCurrentClockSettings(ICC_CLOCK_CPULD, myNewClockSettings);
                    if (ICC_LIB_STATUS == _ICC_LIB_STATUS.ICC_LIB_STATUS_OK)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // CPU default boot frequency get
        public UInt32 GetDefaultCpuFrequency()
        {
            UInt32 myFrequency = 0;
            _ICC_CLOCK_SETTINGS BootSettings;
            // As with the current frequency, a non-OK status yields 0.
            ICC_LIB_STATUS = _IccProxyClockManipulationsClass.IccLibGetDefaultBootSettings(ICC_CLOCK_CPULD, out BootSettings);
            if (ICC_LIB_STATUS == _ICC_LIB_STATUS.ICC_LIB_STATUS_OK)
            {
                myFrequency = BootSettings.Frequency;
            }
            return myFrequency;
        }

        // Reset All Clocks After Boot
        public Boolean ResetAllClocksAfterBoot()
        {
            _ICC_LIB_STATUS myStatus = _IccProxyClockManipulationsClass.IccLibResetAllClocksBootSettingsToDefaults();
            if (myStatus == _ICC_LIB_STATUS.ICC_LIB_STATUS_OK)
            {
                return true;
            }
            return false;
        }
    }
}

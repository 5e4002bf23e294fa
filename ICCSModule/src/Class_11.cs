/*
 * Reads, sets and resets clock frequencies through one ICCProxyLib clock-manipulation object,
 * passing the same argument 1 to the get and set calls. The two getters return the library's
 * frequency, or 0 when the status is not success. The setters report success as a bool. Every call
 * except the reset overwrites the shared status field.
 */
namespace ICCS_Module
{
    public class Class_11
    {
        /// <summary>
        /// Holds the status of the most recent get or set call and starts as success;
        /// ResetAllClocksAfterBoot never updates it.
        /// </summary>
        private ICCProxyLib._ICC_LIB_STATUS ICC_LIB_STATUS = ICCProxyLib._ICC_LIB_STATUS.IccLibStatusSuccess;

        public uint GetCpuFrequency()
        {
            uint value = 0;
            ICCProxyLib._ICC_CLOCK_SETTINGS IccClockSettings;
            // Because failure yields 0, a caller cannot tell a real zero frequency from a failed
            // read.
            ICC_LIB_STATUS = _IccProxyClockManipulationsClass.IccLibGetCurrentClockSettings(1, out IccClockSettings);
            if (ICC_LIB_STATUS == ICCProxyLib._ICC_LIB_STATUS.IccLibStatusSuccess)
            {
                value = IccClockSettings.Frequency;
            }
            return value;
        }
        public bool SetCpuFrequency(string String_Frequency)
        {
            uint Frequency;
            ICCProxyLib._ICC_CLOCK_SETTINGS IccClockSettings;
            if (!string.IsNullOrEmpty(String_Frequency))
            {
                // Non-numeric, negative or out-of-range text such as "-5" or "4294967296" is
                // treated like zero, so null, empty, unparsable and zero all return false.
                if (uint.TryParse(String_Frequency, out Frequency) && Frequency != 0)
                {
                    // A fresh settings value is sent with only Frequency assigned, so every other
                    // field keeps its default.
                    IccClockSettings = new ICCProxyLib._ICC_CLOCK_SETTINGS();
                    IccClockSettings.Frequency = Frequency;
                    ICC_LIB_STATUS = _IccProxyClockManipulationsClass.IccLibSetCurrentClockSettings(1, IccClockSettings);
                    if (ICC_LIB_STATUS == ICCProxyLib._ICC_LIB_STATUS.IccLibStatusSuccess)
                    {
                        return true;
                    }
                    else
                    {////Failed at SetCpuFrequency.
                        return false;
                    }
                }
                else
                {////Unvalid frequency value.
                    return false;
                }
            }
            else
            {////Null of empty String.
                return false;
            }
        }
        public uint GetDefaultCpuFrequency()
        {
            uint value = 0;
            ICCProxyLib._ICC_CLOCK_SETTINGS IccClockSettings;
            // This reads the boot-time default settings rather than the current ones.
            ICC_LIB_STATUS = _IccProxyClockManipulationsClass.IccLibGetDefaultBootSettings(1, out IccClockSettings);
            if (ICC_LIB_STATUS == ICCProxyLib._ICC_LIB_STATUS.IccLibStatusSuccess)
            {
                value = IccClockSettings.Frequency;
            }
            return value;
        }
        public bool ResetAllClocksAfterBoot()
        {
            // The status is compared here without being stored, so ICC_LIB_STATUS keeps the result
            // of the previous call.
            if (_IccProxyClockManipulationsClass.IccLibResetAllClocksBootSettingsToDefaults() == ICCProxyLib._ICC_LIB_STATUS.IccLibStatusSuccess)
            {
                return true;
            }
            else
            {////Failed at ResetAllClocksAfterBoot.
                return false;
            }
        }
        /// <summary>
        /// One proxy instance is created with each Class_11 object, and all its methods share it.
        /// </summary>
        ICCProxyLib.IccProxyClockManipulationsClass _IccProxyClockManipulationsClass = new ICCProxyLib.IccProxyClockManipulationsClass();
    }
}

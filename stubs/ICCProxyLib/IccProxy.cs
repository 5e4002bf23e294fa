// Stand-in for ICCProxyLib, the COM proxy of Intel's ICC clock driver (a device library that is
// not available here). It keeps, per clock, a boot setting and a current setting in memory, shared
// by every proxy instance as the driver is: set changes the current one, reset puts the boot one back.
using System.Collections.Generic;

namespace ICCProxyLib
{
    public enum _ICC_LIB_STATUS
    {
        ICC_LIB_STATUS_OK = 0,
        IccLibStatusSuccess = 0,
        IccLibStatusInvalidClock = 1
    }

    public struct _ICC_CLOCK_SETTINGS
    {
        public uint Frequency;
    }

    public class IccProxyClockManipulationsClass
    {
        // The one clock this board exposes (CPU/BCLK, id 1) and its boot frequency in Hz.
        private static readonly Dictionary<byte, uint> BootFrequency = new Dictionary<byte, uint> { { 1, 100000000 } };
        private static readonly Dictionary<byte, uint> CurrentFrequency = new Dictionary<byte, uint>(BootFrequency);

        public _ICC_LIB_STATUS IccLibGetCurrentClockSettings(byte clockType, out _ICC_CLOCK_SETTINGS settings)
        {
            settings = new _ICC_CLOCK_SETTINGS();
            lock (CurrentFrequency)
            {
                if (!CurrentFrequency.TryGetValue(clockType, out settings.Frequency))
                    return _ICC_LIB_STATUS.IccLibStatusInvalidClock;
            }
            return _ICC_LIB_STATUS.IccLibStatusSuccess;
        }

        public _ICC_LIB_STATUS IccLibSetCurrentClockSettings(byte clockType, _ICC_CLOCK_SETTINGS settings)
        {
            lock (CurrentFrequency)
            {
                if (!CurrentFrequency.ContainsKey(clockType))
                    return _ICC_LIB_STATUS.IccLibStatusInvalidClock;
                CurrentFrequency[clockType] = settings.Frequency;
            }
            return _ICC_LIB_STATUS.IccLibStatusSuccess;
        }

        public _ICC_LIB_STATUS IccLibGetDefaultBootSettings(byte clockType, out _ICC_CLOCK_SETTINGS settings)
        {
            settings = new _ICC_CLOCK_SETTINGS();
            if (!BootFrequency.TryGetValue(clockType, out settings.Frequency))
                return _ICC_LIB_STATUS.IccLibStatusInvalidClock;
            return _ICC_LIB_STATUS.IccLibStatusSuccess;
        }

        public _ICC_LIB_STATUS IccLibResetAllClocksBootSettingsToDefaults()
        {
            lock (CurrentFrequency)
            {
                foreach (KeyValuePair<byte, uint> clock in BootFrequency)
                    CurrentFrequency[clock.Key] = clock.Value;
            }
            return _ICC_LIB_STATUS.IccLibStatusSuccess;
        }
    }
}

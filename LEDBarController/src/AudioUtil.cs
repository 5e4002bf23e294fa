/*
 * Reports current playback loudness as the highest master peak reading, scaled to 0-100, across
 * all active render endpoints, or -1 when no endpoint is active.
 */
using CoreAudioApi;

namespace LEDBarController
{
    class AudioUtil
    {
        public static int GetPeakValue()
        {
            MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
            enumerator.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
            MMDeviceCollection devices = enumerator.EnumerateAudioEndPoints(EDataFlow.eRender, EDeviceState.DEVICE_STATE_ACTIVE);
            int maxPeakValue = -1;
            for (int i = 0; i < devices.Count; i++)
            {
                // MasterPeakValue is a 0.0-1.0 fraction and the int cast truncates, so 0.437
                // becomes 43.
                int current_value = (int)(devices[i].AudioMeterInformation.MasterPeakValue * 100);
                if (current_value > maxPeakValue)
                {
                    maxPeakValue = current_value;
                }
            }
            return maxPeakValue;
        }
    }
}

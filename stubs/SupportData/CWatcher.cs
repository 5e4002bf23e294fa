// Stand-in for the device watcher helpers of the LED support library (SupportData): reads the
// USB vendor and product id out of a WMI device event.
using System.Management;
using System.Text.RegularExpressions;

namespace SupportData
{
    public static class CWatcher
    {
        /// <summary>
        /// "USB\VID_1B1C&amp;PID_1B20\..." gives "VID_1B1C&amp;PID_1B20"; anything else gives "".
        /// </summary>
        public static string GetUSBPNPDeviceID(EventArrivedEventArgs e)
        {
            ManagementBaseObject target = e.NewEvent["TargetInstance"] as ManagementBaseObject;
            string deviceId = target == null ? null : target["DeviceID"] as string;
            Match match = Regex.Match(deviceId ?? "", @"VID_[0-9A-F]{4}&PID_[0-9A-F]{4}", RegexOptions.IgnoreCase);
            return match.Success ? match.Value.ToUpperInvariant() : "";
        }
    }
}

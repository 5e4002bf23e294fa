// Stand-in for the Fn-key / EC driver library (WMIHookFnLib). The driver is not rebuilt: the
// switches are kept in memory, and each status is reported back the way the driver does, as
// window message 0x0500 (wParam = WMIHookFnType, lParam = value) to the "Gaming Center" window.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WMIHookFnLib
{
    /// <summary>
    /// The two name sets callers use share their values.
    /// </summary>
    public enum WMIHookFnType
    {
        FUNC_VOLUME = 0,
        WirelessSwitch = 1,
        WebCamSwitch = 2,
        TouchSwitch = 3,
        SuperChargerSwitch = 4,
        EarphoneSwitch = 5,
        LightSensorSwitch = 6,

        FUNC_WIRELESS = WirelessSwitch,
        FUNC_WEBCAM = WebCamSwitch,
        FUNC_FINGERPRINT = TouchSwitch,
        FUNC_CHARGER = SuperChargerSwitch,
        FUNC_EARPHONESWITCH = EarphoneSwitch
    }

    public static class GlobalEventSender
    {
        private const int WM_DEVCHANGED = 0x0500;
        private const string ReceiverWindowName = "Gaming Center";

        /// <summary>
        /// The device's switches: 1 on, 0 off, a negative value for a switch the device lacks.
        /// </summary>
        public static readonly Dictionary<WMIHookFnType, int> Device = new Dictionary<WMIHookFnType, int>()
        {
            { WMIHookFnType.WirelessSwitch, 1 },
            { WMIHookFnType.WebCamSwitch, 1 },
            { WMIHookFnType.TouchSwitch, 1 },
            { WMIHookFnType.SuperChargerSwitch, 0 },
            { WMIHookFnType.EarphoneSwitch, 0 },
            { WMIHookFnType.LightSensorSwitch, 0 },
        };

        public static void SwitchCharger(bool isOn) { Switch(WMIHookFnType.SuperChargerSwitch, isOn); }
        public static void SwitchLightSensor(bool isOn) { Switch(WMIHookFnType.LightSensorSwitch, isOn); }
        public static void SwitchWebcam(bool isOn) { Switch(WMIHookFnType.WebCamSwitch, isOn); }
        public static void SwitchWireless(bool isOn) { Switch(WMIHookFnType.WirelessSwitch, isOn); }
        public static void SwitchTouch(bool isOn) { Switch(WMIHookFnType.TouchSwitch, isOn); }
        public static void SwitchEarphone(bool isOn) { Switch(WMIHookFnType.EarphoneSwitch, isOn); }

        public static void GetWebcamStatus() { Report(WMIHookFnType.WebCamSwitch); }
        public static void GetWirelessStatus() { Report(WMIHookFnType.WirelessSwitch); }
        public static void GetTouchStatus() { Report(WMIHookFnType.TouchSwitch); }

        private static void Switch(WMIHookFnType type, bool isOn)
        {
            // A switch the device lacks stays absent.
            if (Device[type] >= 0)
            {
                Device[type] = isOn ? 1 : 0;
            }
            Report(type);
        }

        private static void Report(WMIHookFnType type)
        {
            try
            {
                IntPtr hWnd = FindWindow(null, ReceiverWindowName);
                if (hWnd != IntPtr.Zero)
                {
                    PostMessage(hWnd, WM_DEVCHANGED, (IntPtr)(int)type, (IntPtr)Device[type]);
                }
            }
            catch (Exception)
            {
                // No window system: the status stays readable through Device.
            }
        }

        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }

    public static class SuperCharger
    {
        public static int GetChargerStatus()
        {
            return GlobalEventSender.Device[WMIHookFnType.SuperChargerSwitch];
        }
    }

    public static class EarphoneSwitch
    {
        public static int GetSwitchStatus()
        {
            return GlobalEventSender.Device[WMIHookFnType.EarphoneSwitch];
        }
    }
}

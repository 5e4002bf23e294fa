/*
 * Wraps the speaker and microphone objects from WMIHookFnLib and a device monitor, caches their
 * last known levels, tracks which Fn-key features are available, and forwards switch and status
 * requests to the library's global event sender. The constructor creates the audio objects,
 * attaches the speaker to the device monitor and subscribes to its device changes. Start and Pause
 * drive the monitor, and Close clears callbacks and closes it. Status requests run on a background
 * task and skip any switch whose status was already reported through DevStatusUpdated.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using WMIHookFnLib;

namespace GamingCenter
{
    public class FnSettingManager
    {
        public delegate void dlg_DevChanged();
        public delegate void dlg_VolChanged();

        /// <summary>
        /// Null when the speaker object could not be created in InitDevices; the volume methods
        /// other than GetVolume check for this and return -1 or do nothing.
        /// </summary>
        Volume mVol = null;
        Microphone mMic = null;
        /// <summary>
        /// Each callback slot holds a single delegate, so setting a new one replaces the old one
        /// instead of adding to it.
        /// </summary>
        dlg_VolChanged OnVolChanged;
        dlg_VolChanged OnMicValueChanged;
        dlg_DevChanged OnDeviceChanged;
        /// <summary>
        /// False after construction and set to true only by Init; nothing here sets it back.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Stays at -1 until UpdateVolume or SetVolume stores a level; GetVolume returns it
        /// unchanged.
        /// </summary>
        private int curVolume = -1;
        private int curMicrophone = -1;

        private DeviceMonitor SpeakerDevMonitor = new DeviceMonitor();

        /// <summary>
        /// Availability flags start false, and SetFnAvailable only ever sets them to true.
        /// </summary>
        private bool IsWebcamAvailable = false;
        private bool IsWirelessAvailable = false;
        private bool IsTouchAvailable = false;
        private bool IsSuperChargerAvailable = false;
        private bool IsSilentFanAvailable = false;
        private bool IsEarphoneSwitchAvailable = false;

        /// <summary>
        /// Set by DevStatusUpdated once the hardware reports a switch's status;
        /// RequestDevStatusAsync skips the request for any switch already reported.
        /// </summary>
        private bool IsWebcamStatusUpdated = false;
        private bool IsWirelessStatusUpdated = false;
        private bool IsTouchStatusUpdated = false;

        #region init
        /// <summary>
        /// InitDevices runs first, so the speaker object, if one was created, is attached to the
        /// monitor before the monitor's Init runs.
        /// </summary>
        public FnSettingManager()
        {
            IsInitialized = false;

            InitDevices();

            SpeakerDevMonitor.OnDeviceChanged += OnVolumeDeviceChanged;
            SpeakerDevMonitor.Init();
        }

        public void Init()
        {
            IsInitialized = true;
        }

        public void Start()
        {
            SpeakerDevMonitor.Start();
        }

        public void Pause()
        {
            SpeakerDevMonitor.Pause();
        }

        /// <summary>
        /// Clears the callbacks inside the library's speaker and microphone objects and this
        /// class's device-changed callback, then closes the monitor.
        /// </summary>
        public void Close()
        {
            if (mVol != null)
            {
                mVol.ClearVolumeChangedCallback();
            }

            if (mMic != null)
            {
                mMic.ClearVolumeChangedCallback();
            }

            ClearVolumeDeviceChangedCallback();

            SpeakerDevMonitor.Close();
        }

        /// <summary>
        /// Each object is created in its own try block, so a failing speaker does not stop the
        /// microphone. The null checks mean a later call retries only the objects that failed.
        /// </summary>
        public void InitDevices()
        {
            try
            {
                if (mVol == null)
                {
                    mVol = new Volume();
                    // The library calls NotifyVolumeChanged, which forwards to whatever
                    // OnVolChanged holds at that moment, so the outer callback can be set later.
                    mVol.SetVolumeChangedCallback(NotifyVolumeChanged);
                    SpeakerDevMonitor.SetDevice(mVol);
                }
            }
            catch (Exception)
            {

            }

            try
            {
                if (mMic == null)
                {
                    mMic = new Microphone();
                    mMic.SetVolumeChangedCallback(NotifyMicValueChanged);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns at once. The task waits 6 s, then requests webcam, wireless and touch status in
        /// that order, 3 s apart. If nothing has been reported yet, the touch request goes out
        /// about 12 s after the call. Each flag is read just before its own request, so a report
        /// that arrives during a wait cancels the later requests.
        /// </summary>
        public void RequestDevStatusAsync()
        {
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(6000);

                // for webcam
                if (!IsWebcamStatusUpdated)
                {
                    RequestWebcamStatus();
                    System.Threading.Thread.Sleep(3000);
                }
                
                // for wirless
                if (!IsWirelessStatusUpdated)
                {
                    RequestWirelessStatus();
                    System.Threading.Thread.Sleep(3000);
                }

                // for touch
                if (!IsTouchStatusUpdated)
                {
                    RequestTouchStatus();
                }
            });
        }

        /// <summary>
        /// Other switch types are ignored; these are the same three types that IsDevStatusRequired
        /// reports.
        /// </summary>
        public void DevStatusUpdated(WMIHookFnLib.WMIHookFnType type)
        {
            switch (type)
            {
                case WMIHookFnType.WirelessSwitch:
                    IsWirelessStatusUpdated = true;
                    break;
                case WMIHookFnType.WebCamSwitch:
                    IsWebcamStatusUpdated = true;
                    break;
                case WMIHookFnType.TouchSwitch:
                    IsTouchStatusUpdated = true;
                    break;
                default:
                    break;
            }
        }
        #endregion

        public static bool IsDevStatusRequired(WMIHookFnType type)
        {
            if (type == WMIHookFnType.WebCamSwitch ||
                type == WMIHookFnType.WirelessSwitch ||
                type == WMIHookFnType.TouchSwitch)
            {
                return true;
            }

            return false;
        }

        #region Get
        /// <summary>
        /// Any type without a case here, such as LightSensorSwitch, returns false.
        /// </summary>
        public bool IsFnAvailable(WMIHookFnType type)
        {
            switch (type)
            {
                case WMIHookFnType.WirelessSwitch:
                    return IsWirelessAvailable;
                case WMIHookFnType.WebCamSwitch:
                    return IsWebcamAvailable;
                case WMIHookFnType.SuperChargerSwitch:
                    return IsSuperChargerAvailable;
                case WMIHookFnType.TouchSwitch:
                    return IsTouchAvailable;
                case WMIHookFnType.EarphoneSwitch:
                    return IsEarphoneSwitchAvailable;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Any non-negative value marks the feature available, so 0 and 1 both do. A negative value
        /// leaves the flag unchanged.
        /// </summary>
        public void SetFnAvailable(WMIHookFnType type, int value)
        {
            if (value < 0)
            {
                return;
            }

            switch (type)
            {
                case WMIHookFnType.WirelessSwitch:
                    IsWirelessAvailable = true;
                    break;
                case WMIHookFnType.WebCamSwitch:
                    IsWebcamAvailable = true;
                    break;
                case WMIHookFnType.SuperChargerSwitch:
                    IsSuperChargerAvailable = true;
                    break;
                case WMIHookFnType.TouchSwitch:
                    IsTouchAvailable = true;
                    break;
                case WMIHookFnType.EarphoneSwitch:
                    IsEarphoneSwitchAvailable = true;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Volume
        public bool IsVolumeAvailable()
        {
            if (mVol == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Caches the device's current level in curVolume, which GetVolume returns; when the device
        /// is muted, the absolute value of the reported level is cached.
        /// </summary>
        public void UpdateVolume()
        {
            if (mVol != null)
            {
                int volumeValue = mVol.GetVolumeValue();
                if (mVol.GetMuteState())
                {
                    volumeValue = Math.Abs(volumeValue);
                }

                curVolume = volumeValue;
            }
        }

        /// <summary>
        /// Returns 1 when not muted, 0 when muted and -1 when there is no speaker object, so a
        /// nonzero result does not on its own mean unmuted.
        /// </summary>
        public int GetVolumeMuteState()
        {
            if (mVol == null)
            {
                return -1;
            }

            if (!mVol.GetMuteState())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns 1 whenever the speaker object exists, without checking whether the library
        /// applied the change.
        /// </summary>
        public int SetVolumeMuteState(bool isMute)
        {
            if (mVol == null)
            {
                return -1;
            }

            // we don't need to return state.
            mVol.SetMuteState(isMute);

            return 1;
        }

        /// <summary>
        /// A negative level is passed to the library unchanged, the device is muted and 0 is
        /// returned. For example, SetVolume(-30) caches -30 and mutes, while SetVolume(30) unmutes
        /// if needed, sets 30 and returns 1.
        /// </summary>
        public int SetVolume(int newValue)
        {
            if (mVol == null)
            {
                return -1;
            }

            // The cache is written before the device is touched, so GetVolume shows the requested
            // level even if a library call then throws.
            curVolume = newValue;
            if (curVolume < 0)
            {
                mVol.SetVolumeValue(curVolume);
                mVol.SetMuteState(true);
                return 0;
            }

            // A non-negative level also clears any existing mute, and this happens before the new
            // level is set.
            if (mVol.GetMuteState())
            {
                mVol.SetMuteState(false);
            }

            mVol.SetVolumeValue(curVolume);

            return 1;
        }

        public int GetVolume()
        {
            return curVolume;
        }

        public void SetVolumeChangedCallback(dlg_VolChanged dlgVolChanged)
        {
            OnVolChanged = dlgVolChanged;
        }

        public void ClearVolumeChangedCallback()
        {
            OnVolChanged = null;
        }

        /// <summary>
        /// Called from the speaker object's change callback; does nothing while no outer callback
        /// is set.
        /// </summary>
        private void NotifyVolumeChanged()
        {
            if (OnVolChanged != null)
            {
                OnVolChanged();
            }
        }

        public void SetVolumeDeviceChangedCallback(dlg_DevChanged dlgDevChanged)
        {
            OnDeviceChanged = dlgDevChanged;
        }

        void ClearVolumeDeviceChangedCallback()
        {
            OnDeviceChanged = null;
        }

        /// <summary>
        /// UpdateDevice runs on the speaker object before the outer callback, so a handler that
        /// reads the volume does so after that refresh.
        /// </summary>
        void NotifyVolumeDeviceChanged()
        {
            if (mVol != null)
            {
                mVol.UpdateDevice();
            }

            if (OnDeviceChanged != null)
            {
                OnDeviceChanged();
            }
        }

        /// <summary>
        /// Subscribed to the device monitor in the constructor.
        /// </summary>
        void OnVolumeDeviceChanged()
        {
            NotifyVolumeDeviceChanged();
        }
        #endregion

        #region Microphone
        public bool IsMicAvailable()
        {
            if (mMic == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same steps as UpdateVolume for the microphone, storing the result in
        /// curMicrophone.
        /// </summary>
        public void UpdateMicrophone()
        {
            if (mMic != null)
            {
                int volumeValue = mMic.GetVolumeValue();
                if (mMic.GetMuteState())
                {
                    volumeValue = Math.Abs(volumeValue);
                }

                curMicrophone = volumeValue;
            }
        }

        /// <summary>
        /// Uses the same 1, 0 and -1 convention as GetVolumeMuteState.
        /// </summary>
        public int GetMicMuteState()
        {
            if (mMic == null)
            {
                return -1;
            }

            // Normal mode
            if (!mMic.GetMuteState())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public int SetMicMuteState(bool isMute)
        {
            if (mMic == null)
            {
                return -1;
            }

            // we don't need to return state.
            mMic.SetMuteState(isMute);

            return 1;
        }

        /// <summary>
        /// Follows the same rules as SetVolume: SetMicrophone(-20) caches -20, mutes and returns 0,
        /// while SetMicrophone(20) unmutes if needed and returns 1.
        /// </summary>
        public int SetMicrophone(int newMic)
        {
            if (mMic == null)
            {
                return -1;
            }

            curMicrophone = newMic;
            if (curMicrophone < 0)
            {
                mMic.SetVolumeValue(curMicrophone);
                mMic.SetMuteState(true);
                return 0;
            }

            if (mMic.GetMuteState())
            {
                mMic.SetMuteState(false);
            }

            mMic.SetVolumeValue(curMicrophone);
            return 1;
        }

        public int GetMicrophone()
        {
            return curMicrophone;
        }

        public void SetMicValueChangedCallback(dlg_VolChanged dlgMicChanged)
        {
            OnMicValueChanged = dlgMicChanged;
        }

        public void ClearMicValueChangedCallback()
        {
            OnMicValueChanged = null;
        }

        void NotifyMicValueChanged()
        {
            if (OnMicValueChanged != null)
            {
                OnMicValueChanged();
            }
        }
        #endregion

        #region Switch
        /// <summary>
        /// Static dispatch from a switch type to the matching sender call; types without a case are
        /// ignored.
        /// </summary>
        public static void FnSwitchStatus(WMIHookFnLib.WMIHookFnType type, bool deviceStatus)
        {
            switch (type)
            {
                case WMIHookFnLib.WMIHookFnType.SuperChargerSwitch:
                    SwitchCharger(deviceStatus);
                    break;
                case WMIHookFnLib.WMIHookFnType.LightSensorSwitch:
                    SwitchLightSensor(deviceStatus);
                    break;
                case WMIHookFnLib.WMIHookFnType.WebCamSwitch:
                    SwitchWebcam(deviceStatus);
                    break;
                case WMIHookFnLib.WMIHookFnType.WirelessSwitch:
                    SwitchWireless(deviceStatus);
                    break;
                case WMIHookFnLib.WMIHookFnType.TouchSwitch:
                    SwitchTouch(deviceStatus);
                    break;
                case WMIHookFnLib.WMIHookFnType.EarphoneSwitch:
                    SwitchEarphone(deviceStatus);
                    break;
                default:
                    break;
            }
        }

        public static void SwitchCharger(bool deviceStatus)
        {
            WMIHookFnLib.GlobalEventSender.SwitchCharger(deviceStatus);
        }

        public static void SwitchLightSensor(bool deviceStatus)
        {
            WMIHookFnLib.GlobalEventSender.SwitchLightSensor(deviceStatus);
        }

        public static void SwitchWebcam(bool deviceStatus)
        {
            WMIHookFnLib.GlobalEventSender.SwitchWebcam(deviceStatus);
        }

        public static void SwitchWireless(bool deviceStatus)
        {
            WMIHookFnLib.GlobalEventSender.SwitchWireless(deviceStatus);
        }

        public static void SwitchTouch(bool deviceStatus)
        {
            WMIHookFnLib.GlobalEventSender.SwitchTouch(deviceStatus);
        }

        public static void SwitchEarphone(bool deviceStatus)
        {
            WMIHookFnLib.GlobalEventSender.SwitchEarphone(deviceStatus);
        }

        // Request the device status from HW.
        // the status is return async.
        public static void RequestWebcamStatus()
        {
            WMIHookFnLib.GlobalEventSender.GetWebcamStatus();
        }

        /// <summary>
        /// Like the webcam request, the answer comes back asynchronously rather than as a return
        /// value.
        /// </summary>
        public static void RequestWirelessStatus()
        {
            WMIHookFnLib.GlobalEventSender.GetWirelessStatus();
        }

        public static void RequestTouchStatus()
        {
            WMIHookFnLib.GlobalEventSender.GetTouchStatus();
        }

        /// <summary>
        /// Sends all three requests at once with no delay and ignores the updated flags, unlike
        /// RequestDevStatusAsync.
        /// </summary>
        public static void RequestDevStatus()
        {
            RequestWebcamStatus();
            RequestWirelessStatus();
            RequestTouchStatus();
        }
        #endregion
    }
}

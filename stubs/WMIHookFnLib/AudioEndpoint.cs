// Part of the WMIHookFnLib stand-in: the speaker and microphone level of the default Windows
// audio endpoints, over NAudio's Core Audio wrapper.
using System;
using NAudio.CoreAudioApi;

namespace WMIHookFnLib
{
    /// <summary>
    /// Level is 0..100; creating it throws when there is no audio endpoint.
    /// </summary>
    public abstract class AudioEndpoint
    {
        private readonly DataFlow flow;
        protected MMDevice Device;
        private Action volumeChanged;

        protected AudioEndpoint(DataFlow flow)
        {
            this.flow = flow;
            UpdateDevice();
        }

        public virtual void UpdateDevice()
        {
            if (Device != null)
            {
                Device.AudioEndpointVolume.OnVolumeNotification -= OnVolumeNotification;
            }
            Device = GetDefaultDevice(flow);
            Device.AudioEndpointVolume.OnVolumeNotification += OnVolumeNotification;
        }

        public void SetVolumeChangedCallback(Action callback)
        {
            volumeChanged = callback;
        }

        public void ClearVolumeChangedCallback()
        {
            volumeChanged = null;
        }

        public int GetVolumeValue()
        {
            return (int)Math.Round(Device.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
        }

        public void SetVolumeValue(int value)
        {
            Device.AudioEndpointVolume.MasterVolumeLevelScalar = Math.Max(0, Math.Min(100, value)) / 100f;
        }

        public bool GetMuteState()
        {
            return Device.AudioEndpointVolume.Mute;
        }

        public void SetMuteState(bool isMute)
        {
            Device.AudioEndpointVolume.Mute = isMute;
        }

        protected static MMDevice GetDefaultDevice(DataFlow flow)
        {
            using (MMDeviceEnumerator enumerator = new MMDeviceEnumerator())
            {
                return enumerator.GetDefaultAudioEndpoint(flow, Role.Multimedia);
            }
        }

        private void OnVolumeNotification(AudioVolumeNotificationData data)
        {
            Action callback = volumeChanged;
            if (callback != null)
            {
                callback();
            }
        }
    }

    public class Volume : AudioEndpoint
    {
        public Volume() : base(DataFlow.Render)
        {
        }

        public string GetDefaultDeviceID()
        {
            return GetDefaultDevice(DataFlow.Render).ID;
        }

        public string GetDeviceID()
        {
            return Device.ID;
        }
    }

    public class Microphone : AudioEndpoint
    {
        public Microphone() : base(DataFlow.Capture)
        {
        }
    }
}

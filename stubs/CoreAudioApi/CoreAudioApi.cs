// Stand-in for CoreAudioApi, the wrapper of Windows Core Audio (MMDevice COM) that LEDBarController
// reads audio peaks through. Where Core Audio can be had (Windows), each member hands on to NAudio's
// Core Audio wrapper (NAudio.Wasapi 2.2.1). Where it cannot (Mono on Linux, where making NAudio's
// enumerator throws DllNotFoundException for ole32.dll), the audio endpoints are the ones held in
// MMDeviceEnumerator.Devices (none unless one is added), each with the peak level it is given.
using System;
using System.Collections.Generic;
using Wasapi = NAudio.CoreAudioApi;

namespace CoreAudioApi
{
    // The values are NAudio's DataFlow, Role and DeviceState.
    public enum EDataFlow
    {
        eRender
    }

    public enum ERole
    {
        eMultimedia = 1
    }

    public enum EDeviceState
    {
        DEVICE_STATE_ACTIVE = 0x1
    }

    public class AudioMeterInformation
    {
        private readonly Wasapi.MMDevice device;
        private float masterPeakValue;

        internal AudioMeterInformation(Wasapi.MMDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// Peak level of the endpoint, 0.0 to 1.0.
        /// </summary>
        public float MasterPeakValue
        {
            get { return device != null ? device.AudioMeterInformation.MasterPeakValue : masterPeakValue; }
            set { masterPeakValue = value; }
        }
    }

    public class MMDevice
    {
        public MMDevice(EDataFlow dataFlow, EDeviceState state)
        {
            DataFlow = dataFlow;
            State = state;
            AudioMeterInformation = new AudioMeterInformation(null);
        }

        internal MMDevice(Wasapi.MMDevice device)
        {
            AudioMeterInformation = new AudioMeterInformation(device);
        }

        internal EDataFlow DataFlow { get; private set; }
        internal EDeviceState State { get; private set; }
        public AudioMeterInformation AudioMeterInformation { get; private set; }
    }

    public class MMDeviceCollection
    {
        private readonly List<MMDevice> devices;

        internal MMDeviceCollection(List<MMDevice> devices)
        {
            this.devices = devices;
        }

        public int Count
        {
            get { return devices.Count; }
        }

        public MMDevice this[int index]
        {
            get { return devices[index]; }
        }
    }

    public class MMDeviceEnumerator
    {
        /// <summary>
        /// The audio endpoints of this machine where Core Audio cannot be had.
        /// </summary>
        public static readonly List<MMDevice> Devices = new List<MMDevice>();

        private readonly Wasapi.MMDeviceEnumerator enumerator;

        public MMDeviceEnumerator()
        {
            try
            {
                enumerator = new Wasapi.MMDeviceEnumerator();
            }
            catch (DllNotFoundException)
            {
                // No ole32.dll (Mono on Linux): the endpoints in Devices.
            }
            catch (NotSupportedException)
            {
                // NAudio refuses an OS version before 6 (Vista); Mono reports the Linux kernel's
                // version: the endpoints in Devices.
            }
        }

        /// <summary>
        /// The default endpoint of that flow and role; in memory, the first endpoint of that flow,
        /// null when there is none.
        /// </summary>
        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            if (enumerator != null)
            {
                return new MMDevice(enumerator.GetDefaultAudioEndpoint((Wasapi.DataFlow)dataFlow, (Wasapi.Role)role));
            }
            MMDeviceCollection devices = EnumerateAudioEndPoints(dataFlow, EDeviceState.DEVICE_STATE_ACTIVE);
            return devices.Count > 0 ? devices[0] : null;
        }

        /// <summary>
        /// The endpoints of that flow whose state is one of the given states.
        /// </summary>
        public MMDeviceCollection EnumerateAudioEndPoints(EDataFlow dataFlow, EDeviceState stateMask)
        {
            List<MMDevice> found = new List<MMDevice>();
            if (enumerator != null)
            {
                foreach (Wasapi.MMDevice device in enumerator.EnumerateAudioEndPoints((Wasapi.DataFlow)dataFlow, (Wasapi.DeviceState)stateMask))
                {
                    found.Add(new MMDevice(device));
                }
                return new MMDeviceCollection(found);
            }
            lock (Devices)
            {
                foreach (MMDevice device in Devices)
                {
                    if (device.DataFlow == dataFlow && (device.State & stateMask) != 0)
                    {
                        found.Add(device);
                    }
                }
            }
            return new MMDeviceCollection(found);
        }
    }
}

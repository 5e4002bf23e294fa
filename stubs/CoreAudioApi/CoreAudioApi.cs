// Stand-in for CoreAudioApi, the wrapper of Windows Core Audio (MMDevice COM) that LEDBarController
// reads audio peaks through; there is no audio device here. The audio endpoints are the ones held in
// MMDeviceEnumerator.Devices (none unless one is added), each with the peak level it is given.
using System.Collections.Generic;

namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eRender,
        eCapture,
        eAll
    }

    public enum ERole
    {
        eConsole,
        eMultimedia,
        eCommunications
    }

    public enum EDeviceState
    {
        DEVICE_STATE_ACTIVE = 0x1,
        DEVICE_STATE_DISABLED = 0x2,
        DEVICE_STATE_NOTPRESENT = 0x4,
        DEVICE_STATE_UNPLUGGED = 0x8
    }

    public class AudioMeterInformation
    {
        /// <summary>
        /// Peak level of the endpoint, 0.0 to 1.0.
        /// </summary>
        public float MasterPeakValue { get; set; }
    }

    public class MMDevice
    {
        public MMDevice(EDataFlow dataFlow, EDeviceState state)
        {
            DataFlow = dataFlow;
            State = state;
            AudioMeterInformation = new AudioMeterInformation();
        }

        public EDataFlow DataFlow { get; private set; }
        public EDeviceState State { get; private set; }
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
        /// The audio endpoints of this machine.
        /// </summary>
        public static readonly List<MMDevice> Devices = new List<MMDevice>();

        /// <summary>
        /// The first endpoint of that flow, null when there is none.
        /// </summary>
        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            MMDeviceCollection devices = EnumerateAudioEndPoints(dataFlow, EDeviceState.DEVICE_STATE_ACTIVE);
            return devices.Count > 0 ? devices[0] : null;
        }

        /// <summary>
        /// The endpoints of that flow (eAll: every flow) whose state is one of the given states.
        /// </summary>
        public MMDeviceCollection EnumerateAudioEndPoints(EDataFlow dataFlow, EDeviceState stateMask)
        {
            List<MMDevice> found = new List<MMDevice>();
            lock (Devices)
            {
                foreach (MMDevice device in Devices)
                {
                    if ((dataFlow == EDataFlow.eAll || device.DataFlow == dataFlow) && (device.State & stateMask) != 0)
                    {
                        found.Add(device);
                    }
                }
            }
            return new MMDeviceCollection(found);
        }
    }
}

/*
 * Samples system load on the PollingUpdater thread: each round writes the CPU, memory and disk
 * percentages, the GPU load and the formatted Ethernet and Wi-Fi speeds into one
 * SystemMonitorInfoModel. Init prepares the performance counters before the thread is created, and
 * Close signals the thread to stop before disposing them. Network speed is the difference between
 * this round's running byte totals and the last round's, which are kept per adapter kind in two
 * fields.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using GamingCenter.CtrlEZSWAP.Resource.Helper;

namespace GamingCenter.CtrlSystemMonitor
{
    /// <summary>
    /// Fills SysInfoModel once a second while started: CPU, memory and
    /// disk load from the performance counters, GPU load from the graphics vendor libraries, and
    /// the Ethernet and Wi-Fi throughput.
    /// </summary>
    class SystemMonitorUpdater : PollingUpdater
    {
        /// <summary>
        /// This value is also the divisor in GetSpeed, so the result is per second only while it
        /// matches the polling period passed to the base.
        /// </summary>
        private const int UpdateInterval = 1000;

        public SystemMonitorInfoModel SysInfoModel { get; private set; }

        private PerformanceInfo PerfInfo = new PerformanceInfo();
        /// <summary>
        /// Cleared only when the AMD query throws. After that, every round returns 0 without
        /// calling either library.
        /// </summary>
        private bool IsGPUAvailable = true;
        /// <summary>
        /// -1 marks that no sample has been taken yet, so GetSpeed reports 0 for the first round.
        /// </summary>
        private long lastEthernetBytes = -1;
        private long lastWirelessBytes = -1;

        public SystemMonitorUpdater() : base(UpdateInterval)
        {
            SysInfoModel = new SystemMonitorInfoModel();
        }

        public override void Init()
        {
            // The counters are set up before base.Init creates the polling thread, so an exception
            // thrown here means no new thread is started.
            PerfInfo.Init();
            base.Init();
        }

        public override void Close()
        {
            // The running flag is cleared first, so the loop does not begin another round on a
            // disposed PerfInfo.
            base.Close();
            PerfInfo.Dispose();
        }

        protected override void Update()
        {
            SysInfoModel.CPULoad = PerfInfo.GetValue(PerformanceInfo.ValueType.CPU);
            SysInfoModel.MemoryLoad = PerfInfo.GetValue(PerformanceInfo.ValueType.Memory);
            SysInfoModel.DiskLoad = PerfInfo.GetValue(PerformanceInfo.ValueType.LogicalDisk);
            SysInfoModel.GPULoad = GetGPULoad();
            UpdateNetworkSpeed();
        }

        /// <summary>
        /// Load of the first GPU, through the NVIDIA library first, then the AMD one. Without
        /// either library the load stays 0 and they are not asked again.
        /// </summary>
        private int GetGPULoad()
        {
            if (!IsGPUAvailable)
            {
                return 0;
            }

            try
            {
                CheckVGAList.NDA_GraphicsInfo ndaInfo;
                if (CheckVGAList.NDA_GetGraphicsInfo(0, out ndaInfo))
                {
                    return ndaInfo.GPU_Usage;
                }
            }
            catch (Exception)
            {
            }

            // Reached when the NVIDIA query throws or returns false. Only a throw here disables
            // both libraries; a false result is retried next round.
            try
            {
                CheckVGAList.ADL_GraphicsInfo adlInfo;
                if (CheckVGAList.ADL_GetGraphicsInfo(0, out adlInfo))
                {
                    return adlInfo.GPU_Usage;
                }
            }
            catch (Exception)
            {
                IsGPUAvailable = false;
            }
            return 0;
        }

        private void UpdateNetworkSpeed()
        {
            // Adapters that are not up are left out, so when one goes down its bytes drop out of
            // the sum and the total can fall.
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up).ToArray();

            long ethernetBytes = adapters.Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
                                         .Sum(n => GetTotalBytes(n));
            long wirelessBytes = adapters.Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                                         .Sum(n => GetTotalBytes(n));

            string value;
            string unit;
            // value and unit are reused for both kinds, so each pair is copied into the model
            // before the next FormatSpeed overwrites it.
            FormatSpeed(GetSpeed(ethernetBytes, ref lastEthernetBytes), out value, out unit);
            SysInfoModel.EthernetInfo = value;
            SysInfoModel.EthernetUnitInfo = unit;

            FormatSpeed(GetSpeed(wirelessBytes, ref lastWirelessBytes), out value, out unit);
            SysInfoModel.WirelessInfo = value;
            SysInfoModel.WirelessUnitInfo = unit;
        }

        private static long GetTotalBytes(NetworkInterface adapter)
        {
            IPv4InterfaceStatistics statistics = adapter.GetIPv4Statistics();
            // Received and sent bytes are added, so the reported speed is the combined traffic in
            // both directions.
            return statistics.BytesReceived + statistics.BytesSent;
        }

        /// <summary>
        /// Bytes per second since the last sample; the first sample, and a counter that went back
        /// (an adapter went away), give 0.
        /// </summary>
        private static long GetSpeed(long totalBytes, ref long lastBytes)
        {
            // For example, totals of 10000 and then 12560 bytes give (12560 - 10000) * 1000 / 1000
            // = 2560 bytes per second.
            long speed = (lastBytes < 0 || totalBytes < lastBytes) ? 0 : (totalBytes - lastBytes) * 1000 / UpdateInterval;
            lastBytes = totalBytes;
            return speed;
        }

        /// <summary>
        /// For example 500 gives "500" "Bytes/sec", 2560 gives "2.5" "KB/sec".
        /// </summary>
        private static void FormatSpeed(long bytesPerSec, out string value, out string unit)
        {
            if (bytesPerSec < 1024)
            {
                value = bytesPerSec.ToString();
                unit = "Bytes/sec";
            }
            else if (bytesPerSec < 1024 * 1024)
            {
                // The format "0.#" keeps at most one decimal and drops a trailing zero, so 2048
                // gives "2" and 1536 gives "1.5".
                value = (bytesPerSec / 1024.0).ToString("0.#");
                unit = "KB/sec";
            }
            else
            {
                value = (bytesPerSec / (1024.0 * 1024.0)).ToString("0.#");
                unit = "MB/sec";
            }
        }
    }
}

// Stand-in for Intel.Overclocking.SDK, the client library of Intel's overclocking (XTU) service,
// which is a device service not available here. Controls and monitors are kept in memory: the
// six tuning controls XTUController looks up by name, and the CPU frequency monitor (id 5), whose
// value follows the tuned core ratio. Nothing answers before Initialize().
using System;
using System.Collections.Generic;
using Intel.Overclocking.SDK.Monitoring;
using Intel.Overclocking.SDK.Tuning;

namespace Intel.Overclocking.SDK
{
    public interface IIntelOverclockingLibrary
    {
        SystemInfoLibrary SystemInfoLib { get; }
        TuningLibrary TuningLib { get; }
        MonitoringLibrary MonitoringLib { get; }
        void Initialize();
    }

    public class IntelOverclockingLibrary : IIntelOverclockingLibrary
    {
        private readonly Service service = new Service();
        private readonly SystemInfoLibrary systemInfoLib = new SystemInfoLibrary();
        private readonly TuningLibrary tuningLib;
        private readonly MonitoringLibrary monitoringLib;

        public IntelOverclockingLibrary()
        {
            tuningLib = new TuningLibrary(service);
            monitoringLib = new MonitoringLibrary(service);
        }

        public SystemInfoLibrary SystemInfoLib { get { return service.Ready(systemInfoLib); } }
        public TuningLibrary TuningLib { get { return service.Ready(tuningLib); } }
        public MonitoringLibrary MonitoringLib { get { return service.Ready(monitoringLib); } }

        public void Initialize()
        {
            service.Initialized = true;
        }
    }

    internal class Service
    {
        internal const uint CoreRatioId = 1;
        internal const uint CpuFrequencyMonitorId = 5;
        internal const decimal BusClockMHz = 100;

        internal bool Initialized;
        internal readonly List<ClientTuningControl> Controls = new List<ClientTuningControl>
        {
            new ClientTuningControl(CoreRatioId, "Processor Core Ratio", 36),
            new ClientTuningControl(2, "Turbo Boost Short Power Max Enable", 1),
            new ClientTuningControl(3, "Turbo Boost Power Max", 45),
            new ClientTuningControl(4, "Processor Core IccMax", 100),
            new ClientTuningControl(5, "Core Voltage Offset", 0),
            new ClientTuningControl(6, "Turbo Boost Short Power Max", 56)
        };
        internal readonly List<ClientMonitor> Monitors = new List<ClientMonitor>
        {
            new ClientMonitor(CpuFrequencyMonitorId, "Processor Frequency")
        };

        internal T Ready<T>(T library)
        {
            if (!Initialized)
                throw new InvalidOperationException("The overclocking library is not initialized.");
            return library;
        }
    }

    public class SystemInfoLibrary
    {
        public ProcessorInfo Processor { get; } = new ProcessorInfo();
        public ServiceInfoProvider ServiceInfo { get; } = new ServiceInfoProvider();
    }

    public class ProcessorInfo
    {
        public bool IsSystemUnlocked() { return true; }
        public bool IsOverclockSupported() { return true; }
    }

    public class ServiceInfoProvider
    {
        public string GetOverclockingServiceVersion() { return "6.5.0.0"; }
    }
}

namespace Intel.Overclocking.SDK.Tuning
{
    public class ClientTuningControl
    {
        public ClientTuningControl(uint id, string name, decimal value)
        {
            Id = id;
            Name = name;
            Value = value;
        }

        public uint Id { get; }
        public string Name { get; }
        public decimal Value { get; internal set; }
    }

    public class TuningLibrary
    {
        private readonly Service service;

        internal TuningLibrary(Service service) { this.service = service; }

        public List<ClientTuningControl> GetAvailableControls()
        {
            return new List<ClientTuningControl>(service.Controls);
        }

        public void Tune(uint id, decimal value, out bool isSuccess)
        {
            ClientTuningControl control = service.Controls.Find(c => c.Id == id);
            isSuccess = control != null;
            if (isSuccess)
                control.Value = value;
        }
    }
}

namespace Intel.Overclocking.SDK.Monitoring
{
    public class ClientMonitor
    {
        public ClientMonitor(uint id, string name)
        {
            Id = id;
            Name = name;
        }

        public uint Id { get; }
        public string Name { get; }
    }

    public class MonitoringLibrary
    {
        private readonly Service service;

        internal MonitoringLibrary(Service service) { this.service = service; }

        public List<ClientMonitor> GetAvailableMonitors()
        {
            return new List<ClientMonitor>(service.Monitors);
        }

        public bool MonitorIsReady(uint id)
        {
            return service.Monitors.Exists(m => m.Id == id);
        }

        public decimal GetValue(uint id)
        {
            if (id != Service.CpuFrequencyMonitorId)
                throw new ArgumentException("Unknown monitor " + id);
            // The frequency is computed, not read from the processor: it is the tuned core ratio
            // times 100 MHz, so after Tune(1, 40) it reads 4000 at once.
            return service.Controls.Find(c => c.Id == Service.CoreRatioId).Value * Service.BusClockMHz;
        }
    }
}

using System;
using System.Diagnostics;

namespace GamingCenter.CtrlSystemMonitor
{
    /// <summary>
    /// One Windows performance counter read as a whole percentage, 0..100. The counter is created
    /// on first use; a machine without it reads 0.
    /// </summary>
    abstract class PerformancePercentage : IDisposable
    {
        protected PerformanceCounter Counter;

        protected abstract PerformanceCounter Create();

        public int GetValue()
        {
            try
            {
                if (Counter == null)
                {
                    Counter = Create();
                }
                return (int)Math.Min(100, Math.Max(0, Counter.NextValue()));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public void Dispose()
        {
            if (Counter != null)
            {
                Counter.Dispose();
                Counter = null;
            }
        }
    }

    class PerformanceCPU : PerformancePercentage
    {
        protected override PerformanceCounter Create()
        {
            return new PerformanceCounter("Processor", "% Processor Time", "_Total");
        }
    }

    class PerformanceMemory : PerformancePercentage
    {
        /// <summary>
        /// Creates the counter now; throws when the machine has none.
        /// </summary>
        public void Init()
        {
            Counter = Create();
        }

        protected override PerformanceCounter Create()
        {
            return new PerformanceCounter("Memory", "% Committed Bytes In Use");
        }
    }

    class PerformanceLogicalDisk : PerformancePercentage
    {
        protected override PerformanceCounter Create()
        {
            return new PerformanceCounter("LogicalDisk", "% Disk Time", "_Total");
        }
    }
}

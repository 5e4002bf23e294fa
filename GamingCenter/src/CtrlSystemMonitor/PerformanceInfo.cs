/*
 * Groups the CPU, memory and logical disk counters behind one GetValue call chosen by ValueType,
 * and disposes all three together.
 */
using System;

namespace GamingCenter.CtrlSystemMonitor
{
    class PerformanceInfo : IDisposable
    {
        public enum ValueType
        {
            CPU,
            Memory,
            LogicalDisk
        }

        public void Init()
        {
            try
            {
                // Only the memory counter has this step; any failure is swallowed so the monitor
                // still starts.
                PerfMemory.Init();
            }
            catch
            {
            }
        }

        public int GetValue(ValueType type)
        {
            switch (type)
            {
                case ValueType.CPU:
                    return PerfCPU.GetValue();
                case ValueType.LogicalDisk:
                    return PerfLogicalDisk.GetValue();
                case ValueType.Memory:
                    return PerfMemory.GetValue();
            }
            // Reached only for a value outside the three enum members.
            return 0;
        }

        #region private
        /// <summary>
        /// Created with the instance, so all three exist before Init and until Dispose.
        /// </summary>
        private PerformanceCPU PerfCPU = new PerformanceCPU();
        private PerformanceMemory PerfMemory = new PerformanceMemory();
        private PerformanceLogicalDisk PerfLogicalDisk = new PerformanceLogicalDisk();

        public void Dispose()
        {
            PerfCPU.Dispose();
            PerfMemory.Dispose();
            PerfLogicalDisk.Dispose();
        }
        #endregion
    }
}

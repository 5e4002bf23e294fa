/*
 * Enumerates hardware categories, from mainboard and CPU to GPUs and disks.
 */
namespace OpenHardwareMonitor.Hardware {
  public enum HardwareType { Mainboard, SuperIO, CPU, RAM, GpuNvidia, GpuAti,
        TBalancer, Heatmaster, HDD }  
}

/*
 * Delegate type for callbacks that receive an IHardware instance.
 */
namespace OpenHardwareMonitor.Hardware {
  public delegate void HardwareEventHandler(IHardware hardware);
}

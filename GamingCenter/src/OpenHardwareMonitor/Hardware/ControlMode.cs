/*
 * Enumerates two control modes: Default and Software.
 */
namespace OpenHardwareMonitor.Hardware {
  public enum ControlMode { Default, Software }
}

/*
 * Delegate type for callbacks that receive the affected Control.
 */
namespace OpenHardwareMonitor.Hardware {
  delegate void ControlEventHandler(Control control);
}

/*
 * Runs each job of the fan library once and prints what it returns: it writes first-run settings,
 * switches the fan mode when an argument names one, reports model, CPU OC and OC button support,
 * and then goes through the XTU steps, setting core ratio 40 only when the ratio control's id is
 * found.
 */
using System;
using DragonFanController;
using DragonFanController.Fan;
using DragonFanController.XTU;

namespace DragonFanExample
{
    /// <summary>
    /// Sets a fan mode and shows the other jobs of the library:
    /// mono DragonFanExample.exe [MODE_EXTREME|MODE_GAMING|MODE_STANDARD|MODE_SILENT|MODE_CUSTOM|MODE_OC|MODE_DEFAULT]
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            Console.WriteLine("First-run settings written: " + DragonFanConfig.SetInitialRegistry());
            // MODE_DEFAULT is matched by name before the parse below, so it goes to
            // EnableDefaultMode and not EnablePredefinedMode. Any other argument must parse as a
            // FanMode name or number, or Enum.Parse throws and the program stops.
            if (args.Length > 0 && args[0] == FanEnum.FanMode.MODE_DEFAULT.ToString())
                Console.WriteLine("Default mode: " + FanControl.EnableDefaultMode());
            else if (args.Length > 0)
                Console.WriteLine("Mode " + args[0] + ": " + FanControl.EnablePredefinedMode((FanEnum.FanMode)Enum.Parse(typeof(FanEnum.FanMode), args[0])));
            Console.WriteLine("Saved mode: " + FanControl.ReadSetting());

            Console.WriteLine("Model supported: " + CheckSupport.isSupportModel());
            Console.WriteLine("CPU OC supported: " + CheckSupport.isSupportCPUOC());
            Console.WriteLine("Model has OC button: " + DragonFanConfig.CheckHaveOCButtonModel(DragonFanController.Utility.RegistryUtil.GetModelName()));
            Console.WriteLine("OC button pressed: " + DragonFanConfig.CheckOCButtonState());

            Console.WriteLine("XTU ready: " + XTUController.XTUInit());
            Console.WriteLine("Overclocking supported: " + XTUController.CheckOverClockingSuppot());
            XTUController.GetTuningControl();
            // Tune runs only when the lookup succeeds, so ratio always holds an id that was found.
            if (XTUController.FindProcessorCoreRatioId(out uint ratio))
                Console.WriteLine("Core ratio 40: " + XTUController.Tune(ratio, 40));
            Console.WriteLine("CPU frequency (MHz): " + XTUController.GetCPUFrequercy());
        }
    }
}

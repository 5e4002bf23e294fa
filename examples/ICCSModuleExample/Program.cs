/*
 * Reads the boot and current CPU clock, sets the frequency given as the first argument (102000000
 * Hz by default), reads it back, then resets to boot settings and reads again.
 */
using System;
using ICCS_Module;

namespace ICCSModuleExample
{
    /// <summary>
    /// Reads, sets and resets the CPU clock: mono ICCSModuleExample.exe [frequency in Hz]
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            string frequency = args.Length > 0 ? args[0] : "102000000";
            var clock = new Class_11();

            Console.WriteLine("Default boot frequency: " + clock.GetDefaultCpuFrequency());
            Console.WriteLine("Current frequency: " + clock.GetCpuFrequency());
            Console.WriteLine("Set " + frequency + ": " + clock.SetCpuFrequency(frequency));
            // A fresh Class_9 does this read, showing whether the new setting is seen beyond the
            // object that made it.
            Console.WriteLine("Current frequency: " + new Class_9().GetCpuFrequency());
            Console.WriteLine("Reset to boot settings: " + clock.ResetAllClocksAfterBoot());
            Console.WriteLine("Current frequency: " + clock.GetCpuFrequency());
        }
    }
}

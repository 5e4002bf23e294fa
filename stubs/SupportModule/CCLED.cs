// Stand-in for the LED controller link of the support library (SupportModule). The LED
// controller service is not rebuilt: the switch and the JLED strip calibration are kept here, and
// each change notice is printed.
using System;

namespace SupportModule
{
    public static class CCLED
    {
        public static bool AllSwitch = true;
        /// <summary>
        /// Calibration step of the JLED strip wizard, "1" to "6".
        /// </summary>
        public static string JLEDStatus = "";
        /// <summary>
        /// Colour order of the JLED strip, "0" to "5".
        /// </summary>
        public static string JLEDQueue = "";

        public static void NotifyChange()
        {
            Console.WriteLine("CCLED change: AllSwitch={0} JLEDStatus={1} JLEDQueue={2}", AllSwitch, JLEDStatus, JLEDQueue);
        }
    }
}

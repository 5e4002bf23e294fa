// Stand-in for LEDBarLibrary.LEDUtil, the LED bar hardware (a device that is not here). The bar
// answers that it is a supported single-colour Fintek bar with S3 lighting, and records and prints
// one line per thing it is told, so a run shows what the bar would show.
using System;
using System.Collections.Generic;

namespace LEDBarLibrary
{
    public class LEDUtil
    {
        /// <summary>
        /// What the bar was told, oldest first: "EnableSWControl", "SetS3Mode(True)", "SetColor(255, 0, 0)".
        /// </summary>
        public static readonly List<string> Written = new List<string>();

        public static bool IsSupport()
        {
            return true;
        }

        public static bool IsSupportMCU()
        {
            return false;
        }

        public static bool IsSupportDualColor()
        {
            return false;
        }

        public static bool IsSupportS3Mode()
        {
            return true;
        }

        public static string GetChipType()
        {
            return "Fintek";
        }

        public static void EnableSWControl()
        {
            Write("EnableSWControl");
        }

        public static void SetS3Mode(bool on)
        {
            Write("SetS3Mode(" + on + ")");
        }

        public static void SetColor(int r, int g, int b)
        {
            Write("SetColor(" + r + ", " + g + ", " + b + ")");
        }

        private static void Write(string line)
        {
            lock (Written)
            {
                Written.Add(line);
            }
            Console.WriteLine("LEDBar: " + line);
        }
    }
}

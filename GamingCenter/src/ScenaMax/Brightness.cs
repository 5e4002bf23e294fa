/*
 * Reads and sets display brightness through WMI in root\WMI: WmiMonitorBrightness supplies the
 * current level and the supported levels, and the WmiSetBrightness method of
 * WmiMonitorBrightnessMethods changes it. InitBrightness fills CurrentBrightness, BrightnessLevel
 * and IsEnabled using its own scope and query, while GetBrightness and SetBrightness share a scope
 * and queries created on first use. A reading of 0xff counts as failure. Each method disposes its
 * searcher and result collection and turns any exception into a false result.
 */
using System;
using System.Management;

namespace ScenaMax
{
    public static class Brightness
    {
        /// <summary>
        /// Starts at 0xff, the value the read methods treat as not read.
        /// </summary>
        public static byte CurrentBrightness = 0xff;
        public static byte[] BrightnessLevel = null;
        /// <summary>
        /// Set only by InitBrightness, to its result.
        /// </summary>
        public static bool IsEnabled = false;
        private static ManagementScope _scope;
        private static SelectQuery _queryCurrentBrightness;
        private static SelectQuery _queryBrightnessMethod;

        /// <summary>
        ///  Initializa the Brightness,  include the CurrentBrightness and BrightnessLevel
        ///  If it returns true, should use SetBrightness to control the Brightness. 
        ///  If the chipset isn't support this function, it can't Initialize.
        ///  For example SANDY.
        /// </summary>
        public static bool InitBrightness()
        {
            bool result = false;
            ManagementScope myScope = new ManagementScope("root\\WMI");
            SelectQuery myQuery = new SelectQuery("WmiMonitorBrightness");
            ManagementObjectSearcher mySearcher = new ManagementObjectSearcher(myScope, myQuery);
            ManagementObjectCollection myCollection = null;

            try
            {
                // Stops at the first monitor instance that gives both a level other than 0xff and
                // a level array; with no instances the fields keep their earlier values and the
                // check below decides on those.
                myCollection = mySearcher.Get();
                foreach (ManagementBaseObject o in myCollection)
                {
                    // The casts throw if a property is missing or of another type, and the catch
                    // turns that into false.
                    CurrentBrightness = (byte)o.GetPropertyValue("CurrentBrightness");
                    uint tmpArrayCount = (uint)o.GetPropertyValue("Levels");
                    BrightnessLevel = new byte[tmpArrayCount];
                    BrightnessLevel = (byte[])o.GetPropertyValue("Level");
                    if (CurrentBrightness != 0xff && BrightnessLevel != null)
                    {
                        break;
                    }
                }

                if (CurrentBrightness != 0xff && BrightnessLevel != null)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            // Cleanup runs after the try; every exception is caught, so it is always reached.
            if (myCollection != null)
            {
                myCollection.Dispose();
            }
            mySearcher.Dispose();
            IsEnabled = result;
            return result;
        }

        /// <summary>
        /// Get the current Brightness.
        /// 
        /// </summary>
        public static bool GetBrightness()
        {
            bool result = true;

            // Scope and query are built once and kept for later calls.
            if (_scope == null)
            {
                _scope = new ManagementScope("root\\WMI");
            }
            if (_queryCurrentBrightness == null)
            {
                _queryCurrentBrightness = new SelectQuery("WmiMonitorBrightness");
            }
            ManagementObjectSearcher mySearcher = new ManagementObjectSearcher(_scope, _queryCurrentBrightness);
            ManagementObjectCollection myCollection = null;

            try
            {
                myCollection = mySearcher.Get();
                foreach (ManagementObject o in myCollection)
                {
                    // Only CurrentBrightness changes here; BrightnessLevel and IsEnabled keep
                    // their values.
                    CurrentBrightness = (byte)o.GetPropertyValue("CurrentBrightness");

                    if (CurrentBrightness != 0xff)
                    {
                        break;
                    }
                }

                if (CurrentBrightness != 0xff)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            if (myCollection != null)
            {
                myCollection.Dispose();
            }
            mySearcher.Dispose();
            return result;
        }

        /// <summary>
        /// Set the Brightness as the value
        /// 
        /// </summary>
        public static bool SetBrightness(int value)
        {
            bool result = true;

            if (_scope == null)
            {
                _scope = new ManagementScope("root\\WMI");
            }
            if (_queryBrightnessMethod == null)
            {
                _queryBrightnessMethod = new SelectQuery("WmiMonitorBrightnessMethods");
            }

            ManagementObjectSearcher mySearcher = new ManagementObjectSearcher(_scope, _queryBrightnessMethod);
            ManagementObjectCollection myCollection = null;

            try
            {
                myCollection = mySearcher.Get();
                foreach (ManagementObject o in myCollection)
                {
                    // WmiSetBrightness takes a timeout and a brightness, and only the first
                    // instance is set; the int is cast to byte, so callers should pass 0–255.
                    o.InvokeMethod("WmiSetBrightness", new object[] { uint.MaxValue, (byte)value });
                    break;
                }

                // Also true when no instance is found, since only an exception marks failure.
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            if (myCollection != null)
            {
                myCollection.Dispose();
            }
            mySearcher.Dispose();
            return result;
        }
    }
}

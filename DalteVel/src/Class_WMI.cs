using System;
using System.Collections.Generic;
using System.Management;

namespace PELRAVEL_API
{
    public static class Class_WMI
    {
        /// <summary>
        /// One value of the property per instance of the WMI class; a single empty string when
        /// WMI gives none.
        /// </summary>
        public static string[] GetWMIValue(string wmiClass, string property)
        {
            List<string> _Values = new List<string>();
            try
            {
                using (ManagementObjectSearcher _Searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementBaseObject _Object in _Searcher.Get())
                        _Values.Add(Convert.ToString(_Object[property]));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Exception : {0}", ex.Message));
            }
            if (_Values.Count == 0)
                _Values.Add(string.Empty);
            return _Values.ToArray();
        }
    }
}

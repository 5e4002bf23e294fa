using System;
using System.Collections.Generic;

namespace GamingCenter.CtrlDeviceSetting.Resource.Helper
{
    public class Utility
    {
        static List<String> NotSupportList = new List<string>()
        {
            "B905"
        };
        /// <summary>
        /// The match is exact and case-sensitive; a null model name never matches and returns
        /// false.
        /// </summary>
        public static bool CheckNotSupport(String modelName)
        {
            foreach (var notsupport in NotSupportList)
            {
                // Check if the input model is included in the not-support list.
                if (notsupport.Equals(modelName))
                    return true;
            }
            return false;
        }
    }
}

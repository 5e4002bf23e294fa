using System;
using System.Collections.Generic;

namespace GamingCenter.CtrlInternetSharing.Resource.Helper
{
    public class CheckSupport
    {
        /// <summary>
        /// Models whose Wi-Fi cannot host a network. No model is known to lack it, so the list is
        /// empty.
        /// </summary>
        static List<String> NotSupportList = new List<string>();

        /// <summary>
        /// Exact, case-sensitive match on the model name.
        /// </summary>
        public static bool IsNotSupport(String modelName)
        {
            return NotSupportList.Contains(modelName);
        }
    }
}

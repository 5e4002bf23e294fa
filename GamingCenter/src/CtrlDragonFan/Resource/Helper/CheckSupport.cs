/*
 * Answers whether a code string is enabled by looking it up in a fixed table.
 */
using System.Collections.Generic;
namespace GamingCenter.CtrlDragonFan.Resource.Helper
{
    class CheckSupport
    {
        /// <summary>
        /// True only when the code is in the table and mapped to true, so the false entries act
        /// like unknown codes; a null code throws ArgumentNullException from the dictionary lookup.
        /// </summary>
        public static bool IsSuppout(string mode)
        {
            if (!SupportModeDictionary.ContainsKey(mode))
            {
                return false;
            }
            if (!SupportModeDictionary[mode])
            {
                return false;
            }
            return true;
        }


        private static Dictionary<string, bool> SupportModeDictionary = new Dictionary<string, bool>
        {
            {"B089", true},
            {"B090", true},
            {"B106", true},
            {"7887", false},
            {"7851", false},
        };
    }
}

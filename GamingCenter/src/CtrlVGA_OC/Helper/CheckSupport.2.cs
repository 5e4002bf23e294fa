/*
 * Decides by model code which overclocking features the panel offers. IsSuppout needs the code to
 * be listed and mapped to true. IsShowGamingAPP checks a separate list, so B106 shows the gaming
 * program shortcut even though IsSuppout reports it false. CheckAppExist is true when the current
 * model passes IsSuppout or the streaming program is installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GamingCenter.CtrlVGA_OC.Helper
{
    internal class CheckSupport
    {
        /// <summary>
        /// Codes mapped to false are treated the same as codes that are not listed. The lookup is
        /// exact and case-sensitive.
        /// </summary>
        private static Dictionary<String, Boolean> SupportModeDictionary = new Dictionary<String, Boolean>
        {
            {"B089",    true},
            {"B090",    true},
            {"B106",    false},
            {"7887",    false},
            {"7851",    false},
        };

        private static List<string> GamingAppSupportModelList = new List<string> { "B089", "B090", "B106" };

        public static bool IsShowGamingAPP(string modelName)
        {
            return GamingAppSupportModelList.Contains(modelName);
        }

        public static bool IsSuppout(string mode)
        {
            if (!SupportModeDictionary.ContainsKey(mode))
                return false;
            if (!SupportModeDictionary[mode])
                return false;        
            return true;
        }
        /// <summary>
        /// Stops at the first true result, so the install check, with its path update, runs only
        /// for models that fail IsSuppout.
        /// </summary>
        public static bool CheckAppExist()
        {
            if (IsSuppout(AppSetting.CurrentModeName))
            {
                return true;
            }
            if (VGAOCSetting.CheckXSplitExist())
            {
                return true;
            }
            return false;
        }
    }
}

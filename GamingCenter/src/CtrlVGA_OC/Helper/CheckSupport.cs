/*
 * Decides from fixed model-name lists, and from whether the companion executables exist, whether
 * the shortcut features should be offered.
 */
using System.Collections.Generic;

namespace GamingCenter.CtrlVGA_OC.Helper
{
    class CheckSupport
    {
        static List<string> SupportModelList = new List<string>()
        {
            "B089",
            "B09011", "B09012",
            "B901", "B902", "B903", "B905"
        };

        /// <summary>
        /// Differs from SupportModelList only by B106. For that model IsShowGamingAPP can return
        /// true while IsSuppout returns false.
        /// </summary>
        static List<string> GamingAppSupportModelList = new List<string>()
        {
            "B089",
            "B09011", "B09012",
            "B106",
            "B901", "B902", "B903", "B905"
        };

        static public bool IsShowGamingAPP(string modelName)
        {
            foreach (var ss in GamingAppSupportModelList)
            {
                // Matching is exact and case-sensitive. A null model name matches nothing, so the
                // result is false.
                if (ss.Equals(modelName) && VGAOCSetting.CheckGamingAppExist())
                {
                    return true;
                }
            }
            return false;
        }

        static public bool IsSuppout(string mode)
        {
            foreach (var ss in SupportModelList)
            {
                if (ss.Equals(mode) && VGAOCSetting.CheckGamingAppExist())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the model is listed or when either app file is found. The CheckXSplitExist
        /// call may also rewrite that method's stored path as a side effect.
        /// </summary>
        static public bool CheckAppExist()
        {
            if (IsSuppout(AppSetting.CurrentModeName))
            {
                return true;
            }

            if (VGAOCSetting.CheckXSplitExist())
            {
                return true;
            }

            if (VGAOCSetting.CheckGamingAppExist())
            {
                return true;
            }

            return false;
        }
    }
}

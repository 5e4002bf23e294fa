using System.Collections.Generic;
using GamingCenter.MultiLanguage;

namespace GamingCenter
{
    /// <summary>
    /// Names and menu images of the feature pages. The localized name is also the key the menu
    /// buttons hand back, so ToControlType must map every name GetName gives back to its type.
    /// </summary>
    public class ControlInfo
    {
        public enum ControlType
        {
            NONE,
            WMIHookFn,
            Utility,
            SystemMonitor,
            InternetSharing,
            ScenaMax,
            DaulMonitor,
            DragonFan,
            VGA_OC,
            LEDBar,
            SWOC
        }

        private const string ImageFolder = "pack://application:,,,/GamingCenter;component/Resource/Image/Menu/";

        /// <summary>
        /// Name and image of the DaulMonitor button while a VR device is on.
        /// </summary>
        public static string VRText = "VR";
        public static string VRImagePath = ImageFolder + "VR.png";

        private static Dictionary<ControlType, string> NameDictionary = new Dictionary<ControlType, string>();

        /// <summary>
        /// Reads the names in the current language; LanguageProvider.Init must have run.
        /// </summary>
        public static void Init()
        {
            NameDictionary = new Dictionary<ControlType, string>()
            {
                { ControlType.WMIHookFn, LanguageProvider.FindString(LanguageProvider.ResourceType.MenuDeviceSetting) },
                { ControlType.Utility, LanguageProvider.FindString(LanguageProvider.ResourceType.MenuUtility) },
                { ControlType.SystemMonitor, LanguageProvider.FindString(LanguageProvider.ResourceType.MenuSystemMonitor) },
                { ControlType.InternetSharing, LanguageProvider.FindString(LanguageProvider.ResourceType.MenuInternetSharing) },
                { ControlType.ScenaMax, LanguageProvider.FindString(LanguageProvider.ResourceType.MenuScenaMax) },
                { ControlType.LEDBar, LanguageProvider.FindString(LanguageProvider.ResourceType.MenuLEDBar) },
                { ControlType.VGA_OC, LanguageProvider.FindString(LanguageProvider.ResourceType.VGA_OCHeader) },
                { ControlType.DaulMonitor, "EZ Profile" },
                { ControlType.DragonFan, "Dragon Fan" },
                { ControlType.SWOC, "Software OC" },
            };
        }

        public static string GetName(ControlType type)
        {
            if (NameDictionary.ContainsKey(type))
            {
                return NameDictionary[type];
            }
            return string.Empty;
        }

        /// <summary>
        /// VRText stands for the DaulMonitor page; an unknown name gives NONE.
        /// </summary>
        public static ControlType ToControlType(string name)
        {
            if (name == VRText)
            {
                return ControlType.DaulMonitor;
            }

            foreach (KeyValuePair<ControlType, string> item in NameDictionary)
            {
                if (item.Value == name)
                {
                    return item.Key;
                }
            }
            return ControlType.NONE;
        }

        public static string GetControlImagePath(ControlType type)
        {
            return ImageFolder + type.ToString() + ".png";
        }
    }
}

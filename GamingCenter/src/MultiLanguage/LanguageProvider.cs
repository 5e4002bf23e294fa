/*
 * Looks up localized UI strings by enum key and caches them in a dictionary keyed by the enum
 * member's name. Init first lets LanguageResource pick a language and merge its dictionary into
 * the application resources. It then fills the cache for every ResourceType value. FindString adds
 * a missing entry on demand and returns the cached text. LanguageResource.FindString returns an
 * empty string for a key it cannot find, and that empty result is cached like any other and never
 * looked up again.
 */
using System;
using System.Collections.Generic;

namespace GamingCenter.MultiLanguage
{
    internal class LanguageProvider
    {
        /// <summary>
        /// Each member's name is used as the resource key, so renaming a member needs the same key
        /// renamed in every language file.
        /// </summary>
        public enum ResourceType
        {
            Open, Quit,
            MenuDeviceSetting, MenuScenaMax, MenuSystemMonitor, MenuUtility, MenuInternetSharing, MenuLEDBar,

            DevSettingHeader, DevSettingDescription,
            DevSettingWireless, DevSettingWebcam, DevSettingMic, DevSettingMute, DevSettingSuperCharger, DevSettingEarphone, DevSettingSpeaker, DevSettingSpeakers, DevSettingTouch,

            LEDBarModeStatic, LEDBarModeGradient, LEDBarModeAudio, LEDBarModeBreathing, LEDBarLightInSleep, LEDBarApply,

            InternetSharingSetting, InternetSharingDescription, InternetSharingSSID, InternetSharingPassword, InternetSharingSharedConnection, InternetSharingStart, InternetSharingStop,
            InternetSharingSSIDRequired, InternetSharingPasswordHint, InternetSharingSetupFailed, InternetSharingShareSuccessed, InternetSharingShareFailed, InternetSharingStopSuccessed, InternetSharingStopFailed, InternetSharingWaiting,

            SystemMonitorLoadingStatus, SystemMonitorCPU, SystemMonitorMemory, SystemMonitorDiskLoading, SystemMonitorGPU, SystemMonitorNetworkSpeed, SystemMonitorEthernet, SystemMonitorWireless,

            UtilityHeader, UtilityDescription, UtilityAdd,

            ScenaMaxPersonalAdjustment, ScenaMaxPersonalAll, ScenaMaxPersonalRed, ScenaMaxPersonalGreen, ScenaMaxPersonalBlue, ScenaMaxPersonalReset,
            ScenaMaxPersonalGamma, ScenaMaxPersonalLevel, ScenaMaxPersonalBrightness, ScenaMaxPersonalContrast, ScenaMaxPersonalOriginalEffect, ScenaMaxPersonalMovieModeEffect,
            ScenaMaxPersonalReduceBlueLight, ScenaMaxPersonalLoading,
            ScenaMaxHeader, ScenaMaxDescription, ScenaMaxStandard, ScenaMaxGaming, ScenaMaxCinema, ScenaMaxEyeCare, ScenaMaxConfirm, ScenaMaxCancel,

            EZSWAPOC_OC, EZSWAPOC_Gaming, EZSWAPOC_Silent,
            EZSWAPAudio_Gaming, EZSWAPAudio_Music, EZSWAPAudio_Movie, EZSWAPAudio_Com,
            EZSWAPAudio_Shooter, EZSWAPAudio_Strategy, EZSWAPAudio_Roleplay, EZSWAPAudio_Racing,

            VGA_OCHeader, VGA_OCIntro1, VGA_OCIntro2, XSplitIntro1, XSplitIntro2, DragonEyeIntro,

            GamingListAddGames, GamingListAddbtn, GamingListAddHint, GamingListRenameHint, GamingListNameEmptyWarning, GamingListGameNameExistWarning, GamingListGameExistWarning,

            EZProfileCustomModeDeleteBtn, EZProfileCustomModeRenameBtn, EZProfileCustomModeTitle, EZProfileCustomModeAddHint, EZProfileCustomModeRenameTitle, EZProfileCustomModeRenameHint, EZProfileCustomModeNameEmptyWarning,

            SystemOptimizerIntro, SystemOptimizerSelectAll, SystemOptimizerHint, SystemOptimizerOff,

            EightMysticLightRainbow, EightMysticLightMeteor, EightMysticLightRandom, EightMysticLightLightning, EightMysticLightMarquee
        }

        /// <summary>
        /// Serializes additions to LangDictionary.
        /// </summary>
        private static object lockObj = new object();

        private static Dictionary<string, string> LangDictionary = new Dictionary<string, string>();

        public static string LanguageName
        {
            get { return LanguageResource.LanguageName; }
        }

        #region Public Method

        /// <summary>
        /// Order matters here. A FindString call made before this point caches empty strings for
        /// the keys it touches, and this loop does not replace existing entries.
        /// </summary>
        public static void Init()
        {
            LanguageResource.Init();

            foreach (ResourceType name in Enum.GetValues(typeof(ResourceType)))
            {
                TryAddString(name);
            }
        }

        public static bool IsDefaultLanguage()
        {
            // True whether the default name was chosen directly from the culture or reached as the
            // final fallback.
            if (LanguageName == LanguageResource.DefaultLanguageName)
            {
                return true;
            }

            return false;
        }

        #endregion Public Method

        #region Private Method

        public static string FindString(ResourceType type)
        {
            // Returns an empty string when the entry could not be added.
            if (!TryAddString(type))
            {
                return string.Empty;
            }

            return LangDictionary[type.ToString()];
        }

        private static bool TryAddString(ResourceType type)
        {
            bool isSuccess = true;

            try
            {
                // Existing keys are left untouched, so each string is read from the resources at
                // most once. Any exception while adding makes the method return false.
                if (!LangDictionary.ContainsKey(type.ToString()))
                {
                    lock (lockObj)
                    {
                        LangDictionary.Add(type.ToString(), LanguageResource.FindString(type.ToString()));
                    }
                }
            }
            catch (Exception)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        #endregion Private Method
    }
}
